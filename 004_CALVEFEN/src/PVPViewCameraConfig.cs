/*
 * Holds camera offsets and field-of-view limits; Awake clamps the default FOV, so a default of 70
 * becomes 60.
 */
using UnityEngine;

public class PVPViewCameraConfig : MonoBehaviour {
	public float OffsetX;
	public float OffsetY;
	
	public float DefaultCameraFov = 45;
	public float MinCameraFov = 30;
	public float MaxCameraFov = 60;
	
	void Awake() {
		DefaultCameraFov = Mathf.Clamp(DefaultCameraFov, MinCameraFov, MaxCameraFov);
	}
}
