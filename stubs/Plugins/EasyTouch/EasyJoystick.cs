// Stands in for EasyTouch's EasyJoystick: the finger holding the stick, released by an On_TouchUp of that finger.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	/// <summary>
	/// The finger index holding the stick, -1 when none does.
	/// </summary>
	public int JoyStickFinger = -1;

	void On_TouchUp(Gesture gesture)
	{
		if (gesture.fingerIndex == JoyStickFinger)
			JoyStickFinger = -1;
	}
}
