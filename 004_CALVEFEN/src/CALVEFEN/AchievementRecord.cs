using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// One step of an achievement group: the count to reach and its rewards.
	/// </summary>
	public class AchievementRecord
	{
		public string Descript;
		public int DestCount;
		public int RewardMoney;
		public int RewardEMoney;
		public int RewardStart;

		public AchievementRecord(XmlElement element)
		{
			Descript = element.GetAttribute("Descript");
			DestCount = int.Parse(element.GetAttribute("DestCount"));
			RewardMoney = int.Parse(element.GetAttribute("RewardMoney"));
			RewardEMoney = int.Parse(element.GetAttribute("RewardEMoney"));
			RewardStart = int.Parse(element.GetAttribute("RewardStart"));
		}
	}
}
