using System;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// A card doubles a reward while it lasts.
	/// </summary>
	public class CardItemType : ItemType
	{
		public enum CardCategory
		{
			Exp,
			Money
		}

		public CardCategory Category;
		/// <summary>
		/// How long one card lasts, as its description text shows it.
		/// </summary>
		public int Duration;

		public CardItemType(XmlElement element, PromotionTable promotion)
			: base(element, promotion)
		{
			Category = (CardCategory)Enum.Parse(typeof(CardCategory), element.GetAttribute("Category"));
			Duration = int.Parse(element.GetAttribute("Duration"));
		}

		public override ItemBase CreateItem(int count)
		{
			return new CardItem(this, count);
		}
	}
}
