// Stands in for NGUI's UIPanel: the widget container, with the alpha TweenAlpha fades.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
