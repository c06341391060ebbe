/*
 * Shows a 3D tower preview that is loaded from a resource path, placed under this object, and can
 * be turned by dragging. While the object is enabled it listens to EasyTouch drag events. A drag
 * start arms rotation only when a ray from m_uiCamera hits m_texture, one-finger drags then spin
 * the preview about Y, and drag end disarms it. Awake stores the most recently awakened instance
 * in Instance.
 */
using UnityEngine;

public class PVPTowerView : MonoBehaviour
{
	public static PVPTowerView Instance;

	public Camera m_uiCamera;

	public GameObject m_texture;

	private GameObject m_Tower;

	private bool bCanDrag = false;

	public void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		// Subscribe to events
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
	}

	void OnDisable()
	{
		// Unsubscribing again in OnDestroy is harmless, because removing a handler that is no
		// longer subscribed leaves the C# event unchanged.
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent()
	{
		// Unsubscribe to event
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}
	
	void On_DragStart(Gesture gesture)
	{
		this.bCanDrag = this.TouchTexture(gesture.position);
	}

	void On_Drag(Gesture gesture)
	{
		if (gesture.touchCount != 1)
			return;
		
		if (!bCanDrag)
			return;

		if (gesture.deltaPosition.x != 0)
		{
			// Five degrees per pixel of horizontal movement, so a drag of 3 pixels to the right
			// turns the tower by 15 degrees.
			m_Tower.transform.Rotate(new Vector3(0, gesture.deltaPosition.x * 5, 0));
		}
	}
	
	void On_DragEnd(Gesture gesture)
	{
		bCanDrag = false;
	}

	bool TouchTexture(Vector3 position)
	{
		Ray tempRay = m_uiCamera.ScreenPointToRay(position);
		
		RaycastHit hitInfo;
		if (!Physics.Raycast(tempRay, out hitInfo))
		{
			return false;
		}
		
		if (hitInfo.collider.gameObject != this.m_texture)
		{
			return false;
		}
		
		return true;
	}

	public void ChangePreView(string preView)
	{
		if (this.m_Tower != null)
		{
			// The previous preview is destroyed first, so only one tower is shown at a time.
			GameObject.DestroyObject(this.m_Tower);
		}

		GameObject gameObject = Resources.Load(preView) as GameObject;
		if (gameObject == null) {
			Debuger.LogError("Failed Load prefab" + preView);
			return;
		}

		this.m_Tower = Instantiate(gameObject) as GameObject;
		this.m_Tower.transform.parent = this.transform;
		this.m_Tower.transform.localPosition = Vector3.zero;
	}
}
