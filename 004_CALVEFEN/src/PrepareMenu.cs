using CALVEFEN;

/// <summary>
/// The prepare screen before a level, opened with the turret page when a stage is picked: its
/// start button launches the chosen level, its back button returns to the stages.
/// </summary>
public class PrepareMenu : MenuPage
{
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		GameUIAPI.ShowWindow("Panel-Prepare", null, true, show);
	}

	/// <summary>
	/// Plays the level picked on the stage screen (Profile.currentLevelId) in the normal mode,
	/// with the turrets set on the turret bar. A wave level plays the wave list of its own ID. The
	/// level's start is reported to analytics.
	/// </summary>
	public void OnBtnStart()
	{
		Profile.gameMode = PlayerProfile.GameMode.Normal;
		if (Profile.CurrentLevelConfig.Mode == LevelMode.Round)
		{
			Profile.CurrentWaveID = Profile.currentLevelId;
		}
		Singleton<UmengEventStatistics>.Instance.StartLevel(Profile.currentLevelId);
		GameApp.Instance.LoadLevel();
	}
}
