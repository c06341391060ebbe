/*
 * Parses a Package element as an item type plus its Item children, each a name and a number, and
 * creates PackageItem instances of this type.
 */
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// A bundle of other items, each named with its number.
	/// </summary>
	public class PackageItemType : ItemType
	{
		public class Content
		{
			public string Name;
			public int Num;
		}

		public List<Content> Items = new List<Content>();

		public PackageItemType(XmlElement element, PromotionTable promotion)
			: base(element, promotion)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.Name == "Item")
				{
					// A missing or non-integer Num makes int.Parse throw, which fails the whole
					// item-type load.
					Items.Add(new Content { Name = child.GetAttribute("Name"), Num = int.Parse(child.GetAttribute("Num")) });
				}
			}
		}

		public override ItemBase CreateItem(int count)
		{
			return new PackageItem(this, count);
		}
	}
}
