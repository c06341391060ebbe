/*
 * Reads the PVP config XML into two lists, one entry per Tower or Zombie child of the root, kept
 * in file order; other elements and non-element nodes are skipped. Each entry's constructor reads
 * its attributes directly, so a missing or non-numeric NeedBaseLevel or MaxLevel makes int.Parse
 * throw and the whole load fails.
 */
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The PVP towers and zombies, read from the PVPConfig file.
	/// </summary>
	public class PVPConfig
	{
		public class TowerConfig
		{
			/// <summary>
			/// The key of the tower's description texts.
			/// </summary>
			public string Name;
			public string LocName;
			public string Icon;
			public int NeedBaseLevel;
			public int MaxLevel;

			public TowerConfig(XmlElement element)
			{
				Name = element.GetAttribute("Name");
				LocName = element.GetAttribute("LocName");
				Icon = element.GetAttribute("Icon");
				NeedBaseLevel = int.Parse(element.GetAttribute("NeedBaseLevel"));
				MaxLevel = int.Parse(element.GetAttribute("MaxLevel"));
			}
		}

		/// <summary>
		/// Read exactly like TowerConfig, but from a Zombie element.
		/// </summary>
		public class ZombieConfig
		{
			public string Name;
			public string LocName;
			public string Icon;
			public int NeedBaseLevel;
			public int MaxLevel;

			public ZombieConfig(XmlElement element)
			{
				Name = element.GetAttribute("Name");
				LocName = element.GetAttribute("LocName");
				Icon = element.GetAttribute("Icon");
				NeedBaseLevel = int.Parse(element.GetAttribute("NeedBaseLevel"));
				MaxLevel = int.Parse(element.GetAttribute("MaxLevel"));
			}
		}

		public List<TowerConfig> TowersConfig = new List<TowerConfig>();
		public List<ZombieConfig> ZombiesConfig = new List<ZombieConfig>();

		public PVPConfig(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external entities or DTDs the document refers to are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				// Element names are matched case-sensitively.
				if (element.Name == "Tower")
				{
					TowersConfig.Add(new TowerConfig(element));
				}
				else if (element.Name == "Zombie")
				{
					ZombiesConfig.Add(new ZombieConfig(element));
				}
			}
		}
	}
}
