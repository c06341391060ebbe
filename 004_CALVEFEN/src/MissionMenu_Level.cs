/// <summary>
/// The stage (level choice) page, which the game returns to after a level.
/// </summary>
public class MissionMenu_Level : MenuPage
{
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		if (show)
		{
			// The stage screen is a home screen: the panels of the pages left open (turret select,
			// prepare) close with it.
			GameUIAPI.ShowPanel(new string[] { "Panel-Background", "Panel-playerinfo", "Panel-Stages" });
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-Stages", null, false);
		}
	}
}
