// Stands in for the HUD Text kit's UIFollowTarget: the Target its UI object follows (placing it on screen over Target is not stood in).
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform Target;
}
