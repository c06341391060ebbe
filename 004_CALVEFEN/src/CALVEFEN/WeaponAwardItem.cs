using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// One possible lucky reward. Type 1 and 2 name an item in Item; 3 is coins, 4 money, 5 a wave
	/// ticket and 6 a free roll.
	/// </summary>
	public class WeaponAwardItem
	{
		public int Type;
		public string Item;

		public WeaponAwardItem(XmlElement element)
		{
			Type = int.Parse(element.GetAttribute("Type"));
			Item = element.GetAttribute("Item");
		}
	}
}
