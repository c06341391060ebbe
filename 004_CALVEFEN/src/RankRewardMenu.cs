/// <summary>
/// The PVP rank reward notice, which the main menu pops up when the server has sent one. Closing
/// it lets the next pending notice pop.
/// </summary>
public class RankRewardMenu : MenuPage
{
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		GameUIAPI.ShowWindow("Panel-RankReward", null, true, show);
	}

	public void OnBtnClose()
	{
		Hide();
		m_viewModel.EndPop();
		m_viewModel.PopMenu();
	}
}
