using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The rewards a weapon's lucky property can give.
	/// </summary>
	public class WeaponAward
	{
		public List<WeaponAwardItem> ListReward = new List<WeaponAwardItem>();

		public WeaponAward(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.Name == "Reward")
				{
					ListReward.Add(new WeaponAwardItem(child));
				}
			}
		}
	}
}
