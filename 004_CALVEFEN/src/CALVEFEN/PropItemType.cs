using System;
using System.Xml;

namespace CALVEFEN
{
	public class PropItemType : ItemType
	{
		/// <summary>
		/// How the prop is used from the tactics view: placed on a clicked point, or dropped along a
		/// slide.
		/// </summary>
		public enum OperationMode
		{
			Place,
			Slide
		}

		public OperationMode Operation;

		public PropItemType(XmlElement element, PromotionTable promotion)
			: base(element, promotion)
		{
			Operation = (OperationMode)Enum.Parse(typeof(OperationMode), element.GetAttribute("Operation"));
		}

		public override ItemBase CreateItem(int count)
		{
			return new PropItem(this, count);
		}
	}
}
