// Stands in for the HUD Text kit's HUDRoot: publishes its object as the parent for HUD entries.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}
}
