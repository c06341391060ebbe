using System;
using System.Xml;

namespace CALVEFEN
{
	public class WeaponItemType : ItemType
	{
		public enum WeaponCategory
		{
			Primary,
			Secondary,
			Heavy
		}

		public WeaponCategory Category;
		/// <summary>
		/// The third-person prefab a PVP defender holds.
		/// </summary>
		public string ThirdResName;

		public WeaponItemType(XmlElement element, PromotionTable promotion)
			: base(element, promotion)
		{
			// Enum.Parse is case-sensitive here and throws ArgumentException unless Category is
			// exactly Primary, Secondary or Heavy.
			Category = (WeaponCategory)Enum.Parse(typeof(WeaponCategory), element.GetAttribute("Category"));
			ThirdResName = element.GetAttribute("ThirdResName");
		}

		public override ItemBase CreateItem(int count)
		{
			return new WeaponItem(this, count);
		}
	}
}
