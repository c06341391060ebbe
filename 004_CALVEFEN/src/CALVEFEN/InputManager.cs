using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// Input that treats a touch as a mouse press: touch n stands for mouse button n.
	/// </summary>
	public static class InputManager
	{
		public static bool GetMouseButtonDown(int button)
		{
			if (UnityEngine.Input.GetMouseButtonDown(button))
			{
				return true;
			}
			return button < UnityEngine.Input.touchCount && UnityEngine.Input.GetTouch(button).phase == TouchPhase.Began;
		}
	}
}
