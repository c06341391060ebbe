using UnityEngine;

/// <summary>
/// A decoy turret: enemies within m_detectingRadius turn to attack it. Its hint is the "Range"
/// ring, scaled to that radius.
/// </summary>
public class AttractBot : MechanicalTurret
{
	public float m_detectingRadius = 10f;

	private Transform m_range;

	protected override void Awake()
	{
		base.Awake();
		m_range = transform.Find("Range");
		if (m_range)
		{
			m_range.localScale = new Vector3(m_detectingRadius * 2f, m_range.localScale.y, m_detectingRadius * 2f);
		}
	}

	public override void ShowHint(bool show)
	{
		if (m_range)
		{
			m_range.gameObject.SetActive(show);
		}
	}
}
