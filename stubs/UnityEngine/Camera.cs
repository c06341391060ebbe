// Stands in for the Unity engine: Camera, a perspective (or orthographic) projection from its transform, field of view and the screen size; it renders nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_FieldOfView = 60f;
		float m_NearClipPlane = 0.3f;
		/// <summary>Set by a prefab description for an orthographic (UI) camera: half the view's height in world units.</summary>
		bool m_Orthographic;
		float m_OrthographicSize = 5f;
		int m_CullingMask = -1;

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

		/// <summary>The world point at a viewport position (x, y from 0 to 1 across the view) and distance z in front of the camera.</summary>
		Vector3 ViewportToWorld(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float h = m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			Vector3 local = new Vector3((2f * position.x - 1f) * h * aspect, (2f * position.y - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>The ray from the near plane through a screen pixel (z ignored).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorld(new Vector3(position.x / Screen.width, position.y / Screen.height, m_NearClipPlane));
			return new Ray(origin, m_Orthographic ? transform.forward : origin - transform.position);
		}
	}
}
