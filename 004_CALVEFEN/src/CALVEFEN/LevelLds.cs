using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The Ld entries of one level (or dialogue, or "All").
	/// </summary>
	public class LevelLds
	{
		public string Level;
		public List<Ld> Lds = new List<Ld>();

		public LevelLds(XmlElement element)
		{
			Level = element.GetAttribute("Level");
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child != null && child.Name == "Ld")
				{
					Lds.Add(new Ld(child));
				}
			}
		}
	}
}
