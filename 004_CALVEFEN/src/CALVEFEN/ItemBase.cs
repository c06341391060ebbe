using System.Collections.Generic;

namespace CALVEFEN
{
	/// <summary>
	/// An item the player holds or the store shows. An item whose type has a promotion table
	/// carries the properties of its current rank.
	/// </summary>
	public class ItemBase
	{
		protected ItemType m_type;
		private int m_rank;
		private List<Property> m_properties = new List<Property>();

		/// <summary>
		/// The server's id of this held item.
		/// </summary>
		public int ID;
		/// <summary>
		/// How many the player holds; for a card, the seconds it still runs.
		/// </summary>
		public int Count;

		public ItemBase(ItemType type, int count)
		{
			m_type = type;
			Count = count;
			Rank = 0;
		}

		public OnEndUpgrade OnEndUpgrade { get; set; }

		public int TypeID
		{
			get { return m_type.ID; }
		}

		public string Name
		{
			get { return m_type.Name; }
		}

		public string LocName
		{
			get { return m_type.LocName; }
		}

		public string Image
		{
			get { return m_type.Image; }
		}

		public PromotionTable.ItemConfig ItemConfig
		{
			get { return m_type.Config; }
		}

		/// <summary>
		/// Setting the rank gives the item that rank's properties, each at level 0.
		/// </summary>
		public int Rank
		{
			get { return m_rank; }
			set
			{
				m_rank = value;
				m_properties.Clear();
				PromotionTable.Rank rank = CurrentRank;
				if (rank == null)
				{
					return;
				}
				for (int i = 0; i < rank.PropertiesCount; i++)
				{
					m_properties.Add(new Property(rank.GetProperty(i), i));
				}
			}
		}

		/// <summary>
		/// Null for an item without a promotion table.
		/// </summary>
		public PromotionTable.Rank CurrentRank
		{
			get { return ItemConfig != null ? ItemConfig.Ranks[m_rank] : null; }
		}

		public int PropertyCount
		{
			get { return m_properties.Count; }
		}

		/// <summary>
		/// Null past the current rank's properties.
		/// </summary>
		public Property GetProperty(int index)
		{
			return index < m_properties.Count ? m_properties[index] : null;
		}

		public Property GetProperty(string name)
		{
			return m_properties.Find(p => p.Config.Name == name);
		}

		/// <summary>
		/// Each property's current value by name, as turrets and weapons take them.
		/// </summary>
		public Dictionary<string, float> PropertyDic
		{
			get
			{
				Dictionary<string, float> dic = new Dictionary<string, float>();
				foreach (Property property in m_properties)
				{
					dic[property.Config.Name] = property.GetValue();
				}
				return dic;
			}
		}

		/// <summary>
		/// False once the item is at its last rank with every property at its top level.
		/// </summary>
		public bool CanUpgrade
		{
			get
			{
				return ItemConfig != null
					&& (m_rank < ItemConfig.Ranks.Length - 1 || m_properties.Exists(p => p.level < p.Config.LevelCount));
			}
		}
	}
}
