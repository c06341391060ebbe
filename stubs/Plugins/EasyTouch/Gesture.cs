// Stands in for EasyTouch's Gesture: what a touch event reports.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 position;
	public Vector2 deltaPosition;
}
