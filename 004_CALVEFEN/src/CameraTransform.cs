using UnityEngine;

/// <summary>
/// A camera pose: where it is, where it looks and its field of view.
/// </summary>
public class CameraTransform
{
	private Vector3 m_position;
	private Quaternion m_rotation;
	private float m_fieldOfView;

	public CameraTransform(Camera camera)
		: this(camera.transform.position, camera.transform.rotation, camera.fieldOfView)
	{
	}

	/// <summary>
	/// Private, so a pose comes only from a camera or from Lerp.
	/// </summary>
	private CameraTransform(Vector3 position, Quaternion rotation, float fieldOfView)
	{
		m_position = position;
		m_rotation = rotation;
		m_fieldOfView = fieldOfView;
	}

	public void Apply(Camera camera)
	{
		camera.transform.position = m_position;
		camera.transform.rotation = m_rotation;
		camera.fieldOfView = m_fieldOfView;
	}

	/// <summary>
	/// Each Unity Lerp clamps t to 0..1; at t 0.5 a field of view going from 40 to 60 gives 50.
	/// </summary>
	public static CameraTransform Lerp(CameraTransform from, CameraTransform to, float t)
	{
		return new CameraTransform(Vector3.Lerp(from.m_position, to.m_position, t),
			Quaternion.Lerp(from.m_rotation, to.m_rotation, t),
			Mathf.Lerp(from.m_fieldOfView, to.m_fieldOfView, t));
	}
}
