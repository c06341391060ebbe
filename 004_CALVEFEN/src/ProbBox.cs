using CALVEFEN.Gui;

/// <summary>
/// A supply box a spawner drops: it holds an award for the player and has a life the player's
/// screen hint shows.
/// </summary>
public class ProbBox : Actor
{
	public ProbBoxType awardItem;
	public float life = 100f;
	public float curLife;

	public PlayerController m_player;

	public GuiBloodBar ScreenHint { get; set; }

	protected override void Awake()
	{
		base.Awake();
		curLife = life;
	}
}
