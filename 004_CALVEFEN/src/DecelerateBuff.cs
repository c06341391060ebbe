/// <summary>
/// Slow: the AI pawn loses Percent (0 to 1) of its speed while it lasts.
/// </summary>
public class DecelerateBuff : Buff
{
	private float m_speedLost;

	public float Percent { get; set; }

	protected override void OnBegin()
	{
		AiPawn pawn = Owner as AiPawn;
		if (pawn != null)
		{
			m_speedLost = pawn.GetSpeed() * Percent;
			pawn.SpeedDown(0f, m_speedLost);
		}
	}

	protected override void OnEnd()
	{
		AiPawn pawn = Owner as AiPawn;
		if (pawn != null)
		{
			pawn.SpeedUp(0f, m_speedLost);
		}
	}
}
