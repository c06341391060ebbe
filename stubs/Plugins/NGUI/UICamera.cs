// Stands in for NGUI's UICamera (3.0-3.5): raycasts into the UI, tracks the hovered object and sends OnPress/OnClick for touches.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static readonly List<UICamera> s_cameras = new List<UICamera>();

	/// <summary>
	/// The UI object under the latest touch, or null when it is over no UI collider.
	/// </summary>
	public static GameObject hoveredObject;

	private readonly Dictionary<int, GameObject> m_pressed = new Dictionary<int, GameObject>();

	void Awake()
	{
		s_cameras.Add(this);
	}

	void OnDestroy()
	{
		s_cameras.Remove(this);
	}

	/// <summary>
	/// Casts a ray from the screen point through each active UI camera, against the layers that camera
	/// draws; the first hit wins.
	/// </summary>
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera cam in s_cameras)
		{
			Camera c = cam.GetComponent<Camera>();
			if (!cam.enabled || !cam.gameObject.activeInHierarchy || c == null)
				continue;
			if (Physics.Raycast(c.ScreenPointToRay(inPos), out hit, Mathf.Infinity, c.cullingMask))
				return true;
		}
		hit = new RaycastHit();
		return false;
	}

	/// <summary>
	/// The first UICamera handles the touches: a touch beginning on an object sends it OnPress(true);
	/// when the touch ends it gets OnPress(false), and OnClick if the touch ended over it.
	/// </summary>
	void Update()
	{
		if (s_cameras[0] != this)
			return;
		foreach (Touch touch in Input.touches)
		{
			RaycastHit hit;
			hoveredObject = Raycast(touch.position, out hit) ? hit.collider.gameObject : null;
			if (touch.phase == TouchPhase.Began)
			{
				m_pressed[touch.fingerId] = hoveredObject;
				if (hoveredObject != null)
					hoveredObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				GameObject pressed;
				if (m_pressed.TryGetValue(touch.fingerId, out pressed) && pressed != null)
				{
					pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					if (touch.phase == TouchPhase.Ended && pressed == hoveredObject)
						pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
				m_pressed.Remove(touch.fingerId);
			}
		}
	}
}
