// Stands in for the EasyTouch plug-in: the drag events, raised from the first touch by an EasyTouch object in the scene.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);

	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;

	private bool m_dragging;

	/// <summary>
	/// The first touch moving starts a drag (On_DragStart, then On_Drag each frame it moves); its end
	/// or cancel raises On_DragEnd.
	/// </summary>
	void Update()
	{
		Touch[] touches = Input.touches;
		if (touches.Length == 0)
			return;
		Touch touch = touches[0];
		Gesture gesture = new Gesture();
		gesture.fingerIndex = touch.fingerId;
		gesture.touchCount = touches.Length;
		gesture.position = touch.position;
		gesture.deltaPosition = touch.deltaPosition;
		if (touch.phase == TouchPhase.Moved)
		{
			if (!m_dragging)
			{
				m_dragging = true;
				if (On_DragStart != null)
					On_DragStart(gesture);
			}
			if (On_Drag != null)
				On_Drag(gesture);
		}
		else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && m_dragging)
		{
			m_dragging = false;
			if (On_DragEnd != null)
				On_DragEnd(gesture);
		}
	}
}
