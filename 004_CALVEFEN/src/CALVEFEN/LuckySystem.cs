using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The lucky rewards of the weapons, read from the LuckySystem file: one Weapon element per
	/// weapon name, holding its Reward elements.
	/// </summary>
	public class LuckySystem
	{
		private Dictionary<string, WeaponAward> m_awards = new Dictionary<string, WeaponAward>();

		public LuckySystem(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "Weapon")
				{
					m_awards.Add(element.GetAttribute("Name"), new WeaponAward(element));
				}
			}
		}

		/// <summary>
		/// The rewards of this weapon, or null when it has none.
		/// </summary>
		public WeaponAward GetRewardByName(string name)
		{
			WeaponAward award;
			m_awards.TryGetValue(name, out award);
			return award;
		}
	}
}
