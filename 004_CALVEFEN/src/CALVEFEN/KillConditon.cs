namespace CALVEFEN
{
	/// <summary>
	/// Kills made by one weapon. A group that names a Weapon counts only that weapon's kills;
	/// a group without one counts any weapon's.
	/// </summary>
	public class KillConditon : CheckConditon
	{
		public string Weapon;
		public int Count;

		public KillConditon(string name, string weapon, int count)
			: base(name)
		{
			Weapon = weapon;
			Count = count;
		}

		public override bool Match(AchievementData.Group group)
		{
			return base.Match(group) && (group.Weapon == string.Empty || group.Weapon == Weapon);
		}
	}
}
