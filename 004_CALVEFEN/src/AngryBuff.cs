using UnityEngine;

/// <summary>
/// Rage: the AI pawn moves SpeedAdd faster and shows Effect on its body while it lasts.
/// </summary>
public class AngryBuff : Buff
{
	private ParticleSystem m_effectInstance;

	public float SpeedAdd { get; set; }

	public ParticleSystem Effect { get; set; }

	protected override void OnBegin()
	{
		AiPawn pawn = Owner as AiPawn;
		if (pawn != null)
		{
			pawn.SpeedUp(0f, SpeedAdd);
		}
		if (Effect != null)
		{
			m_effectInstance = Level.Instance.EffectManager.SpawnAsChild(Effect, Owner.transform);
			m_effectInstance.Play();
		}
	}

	protected override void OnEnd()
	{
		AiPawn pawn = Owner as AiPawn;
		if (pawn != null)
		{
			pawn.SpeedDown(0f, SpeedAdd);
		}
		if (m_effectInstance != null)
		{
			Object.Destroy(m_effectInstance.gameObject);
		}
	}
}
