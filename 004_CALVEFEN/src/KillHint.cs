using CALVEFEN;
using CALVEFEN.Gui;
using UnityEngine;

/// <summary>
/// A kill marker: the element rises from where the kill happened on screen for a while, then
/// hides.
/// </summary>
public class KillHint
{
	private GuiElement m_element;
	private Vector3 m_position;
	private float m_showTime;
	private float m_raiseSpeed;
	private float m_elapsed;

	public KillHint(GuiElement element, Vector3 position, float showTime, float raiseSpeed)
	{
		m_element = element;
		m_position = position;
		m_showTime = showTime;
		m_raiseSpeed = raiseSpeed;
	}

	/// <summary>
	/// False once the time is up (the element is hidden then).
	/// </summary>
	public bool Update(Camera camera)
	{
		m_elapsed += Time.deltaTime;
		Vector2 pos;
		if (m_elapsed >= m_showTime || GuiUtilities.CalculateOffScreenPosition(out pos, camera, m_position, 0f))
		{
			m_element.Visible = false;
			return m_elapsed < m_showTime;
		}
		Rect rect = m_element.Rect;
		rect.x = pos.x - rect.width / 2;
		rect.y = pos.y - rect.height / 2 - m_raiseSpeed * m_elapsed;
		m_element.Rect = rect;
		m_element.Visible = true;
		return true;
	}
}
