namespace CALVEFEN
{
	/// <summary>
	/// An event that advances the achievement groups whose Conditon attribute names it,
	/// such as "FullBlood".
	/// </summary>
	public class CheckConditon
	{
		public string Name;

		public CheckConditon(string name)
		{
			Name = name;
		}

		public virtual bool Match(AchievementData.Group group)
		{
			return group.Conditon == Name;
		}
	}
}
