using UnityEngine;

/// <summary>
/// A spot the player can stand at. In the tactics view the stations are shown and an enabled one
/// can be picked.
/// </summary>
public class StayStation : Actor
{
	private bool m_enabledStay = true;

	public bool EnabledStay
	{
		get { return m_enabledStay; }
		set { m_enabledStay = value; }
	}

	/// <summary>
	/// Shows or hides the station's marker (its renderers); it stays pickable either way.
	/// </summary>
	public void Show(bool show)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = show;
		}
	}
}
