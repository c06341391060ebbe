using CALVEFEN;

/// <summary>
/// The prepare screen before a level: its start button launches the chosen level.
/// </summary>
public class PrepareMenu : MenuPage
{
	/// <summary>
	/// Plays the level picked on the stage screen (Profile.currentLevelId) in the normal mode,
	/// with the turrets set on the turret bar.
	/// </summary>
	public void OnBtnStart()
	{
		Profile.gameMode = PlayerProfile.GameMode.Normal;
		GameApp.Instance.LoadLevel();
	}
}
