using System.Collections.Generic;
using CALVEFEN;

/// <summary>
/// What the player did in this run, counted by the profile layer; the level's star conditions
/// read it, and CaculateAchievement carries it into the achievements.
/// </summary>
public class PlayerScore
{
	public int Killed;
	public int HeadShot;
	public int LandMineKill;
	public int TopCombo;
	public int AirstrikeKill;
	public int MachineGunKill;
	public int LaserSlicerKill;
	public int FingerGunKill;
	public int UseItemCount;
	public int UseBufferCount;
	/// <summary>
	/// The protected targets' HP left, 0 to 1.
	/// </summary>
	public float TargetHpPercent;
	public float PlayerHP;
	public float PlayerMaxHP;

	/// <summary>
	/// Adds the run's counts to the achievement groups whose condition is named after them
	/// ("Killed", "HeadShot", ...); the top combo is a record, raised only when beaten.
	/// </summary>
	public void CaculateAchievement()
	{
		Advance("Killed", Killed, true);
		Advance("HeadShot", HeadShot, true);
		Advance("LandMineKill", LandMineKill, true);
		Advance("AirstrikeKill", AirstrikeKill, true);
		Advance("MachineGunKill", MachineGunKill, true);
		Advance("LaserSlicerKill", LaserSlicerKill, true);
		Advance("FingerGunKill", FingerGunKill, true);
		Advance("TopCombo", TopCombo, false);
	}

	private static void Advance(string conditon, int value, bool add)
	{
		if (value <= 0)
		{
			return;
		}
		List<int> groups = GameApp.Instance.AchievementData.Advance(new CheckConditon(conditon));
		foreach (int index in groups)
		{
			PlayerProfile.AchievementInfo info = GameApp.Instance.Profile.GetAchievementInfoByGourpIndex(index);
			int newValue = add ? info.CurrentValue + value : value;
			if (newValue > info.CurrentValue)
			{
				info.SendValue(newValue);
			}
		}
	}
}
