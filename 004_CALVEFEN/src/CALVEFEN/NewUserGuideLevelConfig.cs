using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The player level a function opens at, and the tip shown below it.
	/// </summary>
	public class NewUserGuideLevelConfig
	{
		public int Lev;
		public string Tip;

		public NewUserGuideLevelConfig(XmlElement element)
		{
			Lev = int.Parse(element.GetAttribute("Lev"));
			Tip = element.GetAttribute("Tip");
		}
	}
}
