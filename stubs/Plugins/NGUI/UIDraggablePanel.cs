// Stands in for NGUI 2's UIDraggablePanel: keeps the relative scroll position it was set to.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	private Vector2 m_dragAmount;

	/// <summary>
	/// Where SetDragAmount last scrolled to: 0 is the start of the content, 1 its end, per axis.
	/// </summary>
	public Vector2 dragAmount
	{
		get { return m_dragAmount; }
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		m_dragAmount = new Vector2(x, y);
	}
}
