/// <summary>
/// The level score page, which a fight ends on: a won fight shows the win panel with its stars (the
/// panel's buttons, GTipsMenu's, go on to the main menu or the store). The warehouse's upgrade
/// buttons give it to the main menu as the page to go back to.
/// </summary>
public class LevelScoreMenu : MenuPage
{
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		if (!show)
		{
			GameUIAPI.ShowWindow("Panel-Win", null, false, false);
			return;
		}
		// Star i is row i of the level's star conditions; "StageSartBG" marks one not earned.
		int stars = GameApp.Instance.LastWin ? GameApp.Instance.LastStarFlag : 0;
		ScoreMenuContext context = m_viewModel.Context.scoreMenu;
		context.StarSprite1 = (stars & 1) != 0 ? "StarNew" : "StageSartBG";
		context.StarSprite2 = (stars & 2) != 0 ? "StarNew" : "StageSartBG";
		context.StarSprite3 = (stars & 4) != 0 ? "StarNew" : "StageSartBG";
		if (GameApp.Instance.LastWin)
		{
			GameUIAPI.ShowPanel(new string[] { "Panel-Background", "Panel-playerinfo", "Panel-Win" });
		}
	}
}
