using System.Collections.Generic;
using CALVEFEN;

/// <summary>
/// The stage (level choice) page, which the game returns to after a level: it lists the current
/// chapter's levels with the stars won in each, and a level picked goes on to the prepare screen
/// and the turret page.
/// </summary>
public class MissionMenu_Level : MenuPage
{
	private StageMenuContext m_internalUI;
	private PrepareMenu m_prepareMenu;
	private TurretsSelMenu m_turretsSelMenu;
	private List<LevelList.Level> m_levels = new List<LevelList.Level>();

	public override void Initialize(ViewModel viewModel)
	{
		base.Initialize(viewModel);
		m_internalUI = viewModel.Context.stageMenu;
		m_prepareMenu = viewModel.GetMenu<PrepareMenu>();
		m_turretsSelMenu = viewModel.GetMenu<TurretsSelMenu>();
		m_internalUI.Levels.OnSelectionChange += OnSelectionChange;
	}

	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		if (show)
		{
			// The stage screen is a home screen: the panels of the pages left open (turret select,
			// prepare) close with it.
			GameUIAPI.ShowPanel(new string[] { "Panel-Background", "Panel-playerinfo", "Panel-Stages" });
			FillLevels();
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-Stages", null, false);
		}
	}

	/// <summary>
	/// The levels of the current level's chapter; before any level is chosen, the first chapter's.
	/// A level's stars fill its rank, three stars a full one.
	/// </summary>
	private void FillLevels()
	{
		if (Profile.CurrentLevelConfig == null)
		{
			Profile.currentLevelId = GameApp.Instance.LevelList.Chapters[0].Levels[0].ID;
		}
		PlayerProfile.ChapterRecord chapter = Profile.CurrentChapter;
		m_levels = chapter.Config.Levels;
		m_internalUI.Levels.Clear();
		foreach (LevelList.Level level in m_levels)
		{
			m_internalUI.Levels.Add(new ItemInfo { Visible = true, Name = level.Name, Rank = chapter.GetRecord(level.ID).StarsGet / 3f });
		}
	}

	/// <summary>
	/// The level picked becomes the current level.
	/// </summary>
	public void OnSelectionChange()
	{
		int index = m_internalUI.Levels.SelectedIndex;
		if (index < 0 || index >= m_levels.Count)
		{
			return;
		}
		Profile.currentLevelId = m_levels[index].ID;
		Hide();
		m_prepareMenu.Show(this);
		m_turretsSelMenu.Show(this);
	}

	/// <summary>
	/// Back to the main menu; the turret page's back shows this page again with itself as the
	/// last page.
	/// </summary>
	public void OnBtnBack()
	{
		Hide();
		m_viewModel.GetMenu<MainMenu>().Show(null);
	}
}
