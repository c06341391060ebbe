/// <summary>
/// A timed effect on a pawn. The pawn ticks it once a frame; it begins on the first tick and
/// ends, and is dropped, once Elapsed reaches Duration.
/// </summary>
public abstract class Buff
{
	private bool m_begun;

	public Pawn Owner { get; set; }

	public float Duration { get; set; }

	/// <summary>
	/// Seconds since the buff began; setting it back to 0 makes it last a full Duration again.
	/// </summary>
	public float Elapsed { get; set; }

	/// <summary>
	/// True once the buff is over and should be removed.
	/// </summary>
	public bool Tick()
	{
		if (!m_begun)
		{
			m_begun = true;
			OnBegin();
		}
		Elapsed += UnityEngine.Time.deltaTime;
		if (Elapsed < Duration)
		{
			return false;
		}
		OnEnd();
		return true;
	}

	protected abstract void OnBegin();

	protected abstract void OnEnd();
}
