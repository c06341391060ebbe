using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The wave-mode levels and the rounds before which the player may change weapons, read from
	/// the WaveLevelList file.
	/// </summary>
	public class WaveLevelList
	{
		/// <summary>
		/// A round whose end earns a reward.
		/// </summary>
		public class WaveLevelCondition
		{
			public int Round;

			public WaveLevelCondition(XmlElement element)
			{
				Round = int.Parse(element.GetAttribute("Round"));
			}
		}

		public class WaveLevel
		{
			public int ID;
			public List<WaveLevelCondition> Conditions = new List<WaveLevelCondition>();

			public WaveLevel(XmlElement element)
			{
				ID = int.Parse(element.GetAttribute("ID"));
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Condition")
					{
						Conditions.Add(new WaveLevelCondition(child));
					}
				}
			}

			/// <summary>
			/// The condition of this round (counted from 1), or null when the round has no reward.
			/// </summary>
			public WaveLevelCondition GetConditonByRound(int round)
			{
				return Conditions.Find(c => c.Round == round);
			}
		}

		private List<WaveLevel> m_levels = new List<WaveLevel>();
		private List<int> m_weaponChangeRounds;

		public List<WaveLevel> Levels
		{
			get { return m_levels; }
		}

		public WaveLevelList(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			m_weaponChangeRounds = LevelList.ParseInts(root.GetAttribute("WeaponChangeRounds"));
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "WaveLevel")
				{
					m_levels.Add(new WaveLevel(element));
				}
			}
		}

		/// <summary>
		/// True when the weapon menu is offered before this round (counted from 1).
		/// </summary>
		public bool CheckWeaponChange(int round)
		{
			return m_weaponChangeRounds.Contains(round);
		}
	}
}
