/// <summary>
/// The PVP rank reward notice, which the main menu pops up when the server has sent one.
/// </summary>
public class RankRewardMenu : MenuPage
{
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		GameUIAPI.ShowWindow("Panel-RankReward", null, true, show);
	}
}
