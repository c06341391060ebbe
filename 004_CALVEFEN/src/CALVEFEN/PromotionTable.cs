using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The upgrade table of the upgradable items, read from the PromotionTable file and looked up by
	/// item type name. An item climbs its ranks (stars) in order; inside a rank each property goes
	/// up level by level, from 0 to its LevelCount.
	/// </summary>
	public class PromotionTable
	{
		public class ItemConfig
		{
			public Rank[] Ranks;

			public ItemConfig(XmlElement element)
			{
				List<Rank> ranks = new List<Rank>();
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Rank")
					{
						ranks.Add(new Rank(child));
					}
				}
				Ranks = ranks.ToArray();
				// MostValue is the top value of the property with the same name in the last rank,
				// the most the item can ever reach.
				Rank last = Ranks[Ranks.Length - 1];
				foreach (Rank rank in Ranks)
				{
					for (int i = 0; i < rank.PropertiesCount; i++)
					{
						Rank.Property property = rank.GetProperty(i);
						Rank.Property top = last.Find(property.Name) ?? property;
						property.MostValue = top.GetValue(top.LevelCount).ToString();
					}
				}
			}
		}

		public class Rank
		{
			public class Property
			{
				/// <summary>
				/// The key the item's PropertyDic and the turret or weapon read.
				/// </summary>
				public string Name;
				public string LocName;
				public string Icon;
				/// <summary>
				/// The price of one level.
				/// </summary>
				public int Money;
				/// <summary>
				/// Minutes one level takes.
				/// </summary>
				public int Time;
				public string MostValue;
				/// <summary>
				/// The value at each level: index 0 is the value before any upgrade.
				/// </summary>
				private float[] m_values;

				public Property(XmlElement element)
				{
					Name = element.GetAttribute("Name");
					LocName = element.GetAttribute("LocName");
					Icon = element.GetAttribute("Icon");
					Money = int.Parse(element.GetAttribute("Money"));
					Time = int.Parse(element.GetAttribute("Time"));
					string[] values = element.GetAttribute("Values").Split(',');
					m_values = new float[values.Length];
					for (int i = 0; i < values.Length; i++)
					{
						m_values[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
					}
				}

				public int LevelCount
				{
					get { return m_values.Length - 1; }
				}

				public float GetValue(int level)
				{
					return m_values[level];
				}
			}

			private List<Property> m_properties = new List<Property>();

			public Rank(XmlElement element)
			{
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Property")
					{
						m_properties.Add(new Property(child));
					}
				}
			}

			public int PropertiesCount
			{
				get { return m_properties.Count; }
			}

			public Property GetProperty(int index)
			{
				return m_properties[index];
			}

			internal Property Find(string name)
			{
				return m_properties.Find(p => p.Name == name);
			}
		}

		private Dictionary<string, ItemConfig> m_items = new Dictionary<string, ItemConfig>();

		public PromotionTable(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "Item")
				{
					m_items.Add(element.GetAttribute("Name"), new ItemConfig(element));
				}
			}
		}

		/// <summary>
		/// The upgrade table of this item type, or null when it has none.
		/// </summary>
		public ItemConfig this[string name]
		{
			get
			{
				ItemConfig config;
				m_items.TryGetValue(name, out config);
				return config;
			}
		}
	}
}
