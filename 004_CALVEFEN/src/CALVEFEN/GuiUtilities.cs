using UnityEngine;

namespace CALVEFEN
{
	public static class GuiUtilities
	{
		/// <summary>
		/// For a point the camera does not show (off screen or behind), gives where its pointer
		/// goes: on the edge of the screen inset by toBorder, in the point's direction from the
		/// screen centre, in GUI coordinates (y from the top). False when the point is on screen.
		/// </summary>
		public static bool CalculateOffScreenPosition(out Vector2 position, Camera camera, Vector3 point, float toBorder)
		{
			Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (point - camera.transform.position);
			Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Vector2 offset;
			if (local.z > 0f)
			{
				// Perspective projection: half the view height at depth z is z * tan(fov / 2).
				float halfHeight = local.z * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				float halfWidth = halfHeight * Screen.width / Screen.height;
				offset = new Vector2(local.x / halfWidth * center.x, -local.y / halfHeight * center.y);
				if (Mathf.Abs(offset.x) <= center.x && Mathf.Abs(offset.y) <= center.y)
				{
					position = center + offset;
					return false;
				}
			}
			else
			{
				offset = new Vector2(local.x, -local.y);
				if (offset == Vector2.zero)
				{
					offset = Vector2.up;
				}
			}
			float extentX = Mathf.Max(center.x - toBorder, 0f);
			float extentY = Mathf.Max(center.y - toBorder, 0f);
			float scale = Mathf.Min(offset.x != 0f ? extentX / Mathf.Abs(offset.x) : float.PositiveInfinity,
				offset.y != 0f ? extentY / Mathf.Abs(offset.y) : float.PositiveInfinity);
			position = center + offset * scale;
			return true;
		}
	}
}
