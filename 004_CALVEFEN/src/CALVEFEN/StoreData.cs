/*
 * Each element under the root is resolved by its numeric Type attribute through ItemTypeManager,
 * then sorted by element name into one of five typed lists, keeping file order within each.
 * Elements with other names are still looked up, then dropped. The category properties hand out
 * those lists, while All and FindItemInAll merge them in a fixed category order.
 */
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The goods on sale, read from the StoreData file: Weapon, Turret, Prop, Card and Package
	/// elements naming their item type id, price and required level, in shop order.
	/// </summary>
	public class StoreData
	{
		public class Package<T> : StoreGoods<T> where T : PackageItemType
		{
			public Package(XmlElement element, T type)
				: base(element, type)
			{
			}

			public List<PackageItemType.Content> PackageItems
			{
				get { return m_type.Items; }
			}
		}

		private List<StoreGoods<WeaponItemType>> m_weapons = new List<StoreGoods<WeaponItemType>>();
		private List<StoreGoods<ItemType>> m_turrets = new List<StoreGoods<ItemType>>();
		private List<StoreGoods<PropItemType>> m_props = new List<StoreGoods<PropItemType>>();
		private List<StoreGoods<CardItemType>> m_cards = new List<StoreGoods<CardItemType>>();
		private List<Package<PackageItemType>> m_packages = new List<Package<PackageItemType>>();

		public StoreData(string xml, ItemTypeManager types)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				// Comments and text between elements are skipped.
				if (element == null)
					continue;
				// Parsed before the switch, so every element needs a numeric Type whatever its
				// name; int.Parse throws otherwise.
				ItemType type = types.GetItemType(int.Parse(element.GetAttribute("Type")));
				switch (element.Name)
				{
					case "Weapon":
						// The cast throws when the ID names a type of another kind; turrets take
						// the plain ItemType uncast.
						m_weapons.Add(new StoreGoods<WeaponItemType>(element, (WeaponItemType)type));
						break;
					case "Turret":
						m_turrets.Add(new StoreGoods<ItemType>(element, type));
						break;
					case "Prop":
						m_props.Add(new StoreGoods<PropItemType>(element, (PropItemType)type));
						break;
					case "Card":
						m_cards.Add(new StoreGoods<CardItemType>(element, (CardItemType)type));
						break;
					case "Package":
						m_packages.Add(new Package<PackageItemType>(element, (PackageItemType)type));
						break;
				}
			}
		}

		public IEnumerable<StoreGoods<WeaponItemType>> Weapons
		{
			get { return m_weapons; }
		}

		public IEnumerable<StoreGoods<ItemType>> Turrets
		{
			get { return m_turrets; }
		}

		public IEnumerable<StoreGoods<PropItemType>> Props
		{
			get { return m_props; }
		}

		public IEnumerable<StoreGoods<CardItemType>> Cards
		{
			get { return m_cards; }
		}

		public IEnumerable<Package<PackageItemType>> Packages
		{
			get { return m_packages; }
		}

		/// <summary>
		/// The goods of every category.
		/// </summary>
		public List<IStoreGoods> All
		{
			get
			{
				// A fresh list on each call, in the order weapons, turrets, props, cards,
				// packages.
				List<IStoreGoods> all = new List<IStoreGoods>();
				all.AddRange(m_weapons);
				all.AddRange(m_turrets);
				all.AddRange(m_props);
				all.AddRange(m_cards);
				all.AddRange(m_packages);
				return all;
			}
		}

		/// <summary>
		/// The goods of this item name in any category, or null.
		/// </summary>
		public IStoreGoods FindItemInAll(string name)
		{
			// Rebuilds All on each call and returns the first match in its category order.
			return All.Find(g => g.Name == name);
		}
	}
}
