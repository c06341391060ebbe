using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// Every item type, read from the ItemTypes file: Weapon, Turret, Prop, Card and Package
	/// elements, looked up by type id.
	/// </summary>
	public class ItemTypeManager
	{
		private Dictionary<int, ItemType> m_types = new Dictionary<int, ItemType>();

		public ItemTypeManager(string xml, PromotionTable promotion)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				ItemType type = null;
				switch (element.Name)
				{
					case "Weapon":
						type = new WeaponItemType(element, promotion);
						break;
					case "Turret":
						type = new ItemType(element, promotion);
						break;
					case "Prop":
						type = new PropItemType(element, promotion);
						break;
					case "Card":
						type = new CardItemType(element, promotion);
						break;
					case "Package":
						type = new PackageItemType(element, promotion);
						break;
				}
				if (type != null)
				{
					m_types.Add(type.ID, type);
				}
			}
		}

		/// <summary>
		/// The type with this id, or null.
		/// </summary>
		public ItemType GetItemType(int id)
		{
			ItemType type;
			m_types.TryGetValue(id, out type);
			return type;
		}

		/// <summary>
		/// The type with this name, or null.
		/// </summary>
		public ItemType FindByName(string name)
		{
			foreach (ItemType type in m_types.Values)
			{
				if (type.Name == name)
					return type;
			}
			return null;
		}
	}
}
