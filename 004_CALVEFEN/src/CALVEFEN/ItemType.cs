using System.Globalization;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// A kind of item, one element of the ItemTypes file. The plain kind is a turret; weapons, props,
	/// cards and packages have their own subclasses.
	/// </summary>
	public class ItemType
	{
		public int ID;
		/// <summary>
		/// The key of the item in the store, the promotion table and the lucky rewards.
		/// </summary>
		public string Name;
		public string LocName;
		public string Image;
		public string Description;
		/// <summary>
		/// The prefab placed or fired when the item is used.
		/// </summary>
		public string ResName;
		/// <summary>
		/// The item's upgrade table, or null when it does not upgrade.
		/// </summary>
		public PromotionTable.ItemConfig Config;
		/// <summary>
		/// A turret's cost in the level's energy, and the seconds its slot cools down after one is
		/// placed.
		/// </summary>
		public int Energy;
		public float CoolDown;

		public ItemType(XmlElement element, PromotionTable promotion)
		{
			ID = int.Parse(element.GetAttribute("ID"));
			Name = element.GetAttribute("Name");
			LocName = element.GetAttribute("LocName");
			Image = element.GetAttribute("Image");
			Description = element.GetAttribute("Description");
			ResName = element.GetAttribute("ResName");
			Config = promotion[Name];
			int.TryParse(element.GetAttribute("Energy"), out Energy);
			float.TryParse(element.GetAttribute("CoolDown"), NumberStyles.Float, CultureInfo.InvariantCulture, out CoolDown);
		}

		public virtual ItemBase CreateItem(int count)
		{
			return new TurretItem(this, count);
		}
	}
}
