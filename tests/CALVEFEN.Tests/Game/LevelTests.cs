/*
 * Drives a defense level through play, frame by frame, and checks its state, its panels and the
 * analytics lines it prints. Each test starts a fresh level with PlayLevel. The first zombie's
 * hint picture pauses that level, so most tests Tap before anything else. LandmineOnTheZombie and
 * LoseTheTarget reach the two outcomes: a win by killing the single zombie, and a loss by
 * destroying the single target. Other tests build on those outcomes. Time is counted in frames, at
 * 30 frames to a second.
 */
using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class LevelTests
{
	[Fact]
	public void TheLevelStartsWithThePlayerAndTheInGameUi()
	{
		Level_Defense level = PlayLevel();

		Assert.Same(level, Level.Instance);
		Assert.Equal(LevelMode.Defense, level.m_mode);
		Assert.Equal(100f, level.Player.Hp);
		// Exactly one zombie is out when the level starts; the helpers below rely on that through
		// Single().
		Assert.Single(level.Enemies);
		// The first zombie brings the level's hint picture up, which pauses the game until a tap.
		Assert.True(level.PAUSE);
		// Until the tap, only the turret bar and the tutorial picture are up; the tap swaps in the
		// in-game panels.
		Assert.Equal(new[] { "Panel-TurretItems", "Panel-tutorial" }, ShownPanels());
		Tap();
		Assert.Equal(new[] { "Panel-FPS", "Panel-Hint", "Panel-PropItems", "Panel-TurretItems" }, ShownPanels());
		Assert.False(level.PAUSE);
		Assert.Equal(Level.GameResult.Pending, level.Result);
	}

	[Fact]
	public void TheZombiesHintShowsItsTextAndColourForItsTimeAndTheMissionWindowOpens()
	{
		Level_Defense level = PlayLevel();
		Tap();

		// The hint data's TextHint.Zombie: its text, red, for 3 s.
		HintMenuUi hint = level.ViewModelEx.Context.hintMenu;
		Assert.True(GameUIAPI.GetRootPanel("Panel-Hint").activeSelf);
		Assert.Equal("Zombies! Shoot them before they reach you.", hint.HintInfo);
		Assert.Equal(new Color(1f, 0x40 / 255f, 0x40 / 255f, 1f), hint.HintColor);
		Assert.Equal("Zombie", hint.HintIcon);
		// At 30 frames a second, 60 frames is 2 s, still inside the hint's 3 s; 35 more bring it
		// to about 3.2 s, past it.
		EngineHost.RunFrames(60);
		Assert.True(GameUIAPI.GetRootPanel("Panel-Hint").activeSelf);
		EngineHost.RunFrames(35);
		Assert.False(GameUIAPI.GetRootPanel("Panel-Hint").activeSelf);

		level.ViewModelEx.Context.fpsMenu.OnBtnMission();
		Assert.True(GameUIAPI.GetRootPanel("Panel-Mission").activeSelf);
		Assert.True(level.ViewModelEx.Context.missionMenu.StarShow1);
	}

	/// <summary>As the tactics view places a landmine from the prop bar, at the zombie once it has come up.</summary>
	internal static Enemy LandmineOnTheZombie(Level level)
	{
		// Clears the opening hint's pause so the zombie can move; the 30 frames let it come up
		// before the mine is placed at its position.
		Tap();
		Enemy zombie = level.Enemies.Single();
		EngineHost.RunFrames(30);
		// A one-count prop of item type 3001 goes to the tactics view's turret manager at the
		// zombie's position; the 15 frames let it act.
		PropItem landmine = new PropItem((PropItemType)GameApp.Instance.ItemTypeManager.GetItemType(3001), 1);
		level.Player.m_layerTacticsView.turretManager.Create(landmine, zombie.transform.position, Vector3.up, null);
		EngineHost.RunFrames(15);
		return zombie;
	}

	[Fact]
	public void KillingEveryZombieWinsAndShowsTheScoresAndAnalyticsHasTheLevelStartAndFinish()
	{
		Level_Defense level = null;
		// Printed captures the output written while the action runs, so the analytics lines from
		// play can be searched.
		string printed = Printed(() =>
		{
			level = PlayLevel();
			LandmineOnTheZombie(level);
			EngineHost.RunFrames(3);
		});

		Assert.Contains("Umeng StartLevel(101)", printed);
		Assert.Contains("Umeng FinishLevel(101)", printed);
		Assert.Equal(Level.GameResult.Win, level.Result);
		// A destroyed Unity object converts to false, so this checks that the level object is gone
		// after the win.
		Assert.False(level);
		Assert.True(GameApp.Instance.GetViewModel().GetMenu<LevelScoreMenu>().IsShow);
		// Level1_1's stars: the win, its time limit kept, not its five headshots.
		Assert.Equal(new[] { "Panel-Background", "Panel-Win", "Panel-playerinfo" }, ShownPanels());
		ScoreMenuContext stars = GameApp.Instance.GetViewModel().Context.scoreMenu;
		Assert.Equal(new[] { "StarNew", "StarNew", "StageSartBG" }, new[] { stars.StarSprite1, stars.StarSprite2, stars.StarSprite3 });
	}

	static Target LoseTheTarget(Level level)
	{
		Tap();
		// Exactly one Target must be in the scene. The 1000 damage is credited to the single
		// zombie and ends the target, as the Lose result in the callers shows. The two frames let
		// the level react.
		Target target = Object.FindObjectsOfType<Target>().Single();
		target.TakeDamage(level.Enemies.Single(), 1000f, null, Vector3.zero);
		EngineHost.RunFrames(2);
		return target;
	}

	[Fact]
	public void LosingTheTargetOffersToContinueAndGivingUpEndsTheLevelAsFailedInAnalytics()
	{
		Level_Defense level = PlayLevel();
		LoseTheTarget(level);

		Assert.Equal(Level.GameResult.Lose, level.Result);
		Assert.True(level.Player.ContinueLayerEx.Enabled);
		Assert.True(level.PAUSE);
		// Only the No click is captured, so the fail event is shown to come from giving up.
		string printed = Printed(() =>
		{
			Click(level.Player.ContinueLayerEx.No.Rect);
			EngineHost.RunFrames(2);
		});
		Assert.Contains("Umeng FailLevel(101)", printed);
		Assert.DoesNotContain("Umeng FinishLevel", printed);
		Assert.True(GameApp.Instance.GetViewModel().GetMenu<LevelScoreMenu>().IsShow);
		Assert.DoesNotContain("Panel-Win", ShownPanels());
		// With no win, the first star slot stays empty.
		Assert.Equal("StageSartBG", GameApp.Instance.GetViewModel().Context.scoreMenu.StarSprite1);

		// Played again, the level starts with its target standing.
		level = PlayLevel();
		Assert.Equal(Level.GameResult.Pending, level.Result);
	}

	[Fact]
	public void TheFirstPlayOfAModeShowsItsTipOnce()
	{
		Level_Defense level = PlayLevel();
		ModeTutorialContext tip = level.ViewModelEx.Context.ModeTutorialUI;
		GameObject tipView = level.ViewModelEx.View.GetComponent<UIHelper>().TutorialTip;

		Assert.Equal("Keep the zombies away from the target until none is left.", tip.Tip);
		Assert.Contains("Defense", GameApp.Instance.Profile.ModeTutorials.Modes);
		Assert.False(tipView.activeSelf);
		// It comes up two seconds into the play, and once closed it stays closed.
		EngineHost.RunFrames(62);
		Assert.True(tipView.activeSelf);
		tip.OnBtnClose();
		EngineHost.RunFrames(62);
		Assert.False(tipView.activeSelf);

		// A later play of the mode, as the level asks when its play begins: no tip.
		tip.ShowTip(LevelMode.Defense);
		// The flag stays false because Defense is already in the profile's list of modes seen.
		Assert.False(tip.bShowTipdelay);
	}

	[Fact]
	public void ContinuingRebuildsTheTargetUnderAShieldThatRunsOut()
	{
		Level_Defense level = PlayLevel();
		Target target = LoseTheTarget(level);

		// Yes unpauses at once; one frame lets the target be rebuilt.
		Click(level.Player.ContinueLayerEx.Yes.Rect);
		Assert.False(level.PAUSE);
		EngineHost.RunFrames(1);

		Assert.True(target.gameObject.activeSelf);
		Assert.Equal(target.MaxHp, (int)target.Hp);
		// While the shield holds, TakeDamage reports false and the HP is unchanged; 160 frames,
		// about 5.3 s, are enough for it to run out.
		Assert.False(target.TakeDamage(level.Enemies.Single(), 10f, null, Vector3.zero));
		Assert.Equal(target.MaxHp, (int)target.Hp);
		EngineHost.RunFrames(160);
		target.TakeDamage(level.Enemies.Single(), 10f, null, Vector3.zero);
		Assert.Equal(target.MaxHp - 10, (int)target.Hp);
	}

	[Fact]
	public void ThePauseMenusResumeAndQuitButtonsArePressedWithTheMouse()
	{
		Level_Defense level = PlayLevel();
		Tap();
		PlayerController.MenuLayer menu = level.Player.MenuLayerEx;

		level.ViewModelEx.Context.fpsMenu.OnBtnPause();
		EngineHost.RunFrame();
		Assert.True(menu.Enabled);
		Assert.True(level.PAUSE);
		// A click beside the buttons does nothing.
		Click(new Rect(0f, 0f, 10f, 10f));
		Assert.True(level.PAUSE);
		// A single Resume click both hides the menu and unpauses.
		Click(menu.Resume.Rect);
		Assert.False(menu.Enabled);
		Assert.False(level.PAUSE);

		level.ViewModelEx.Context.fpsMenu.OnBtnPause();
		EngineHost.RunFrame();
		Click(menu.Quit.Rect);
		// Quit needs two frames to tear down the level and show the level's mission menu.
		EngineHost.RunFrames(2);
		Assert.False(level);
		Assert.True(GameApp.Instance.GetViewModel().GetMenu<MissionMenu_Level>().IsShow);
	}
}
