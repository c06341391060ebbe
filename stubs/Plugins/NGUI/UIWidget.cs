// Stands in for NGUI's UIWidget: the base of the drawn widgets, keeping their colour.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
