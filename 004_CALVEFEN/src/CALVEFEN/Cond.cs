using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// One level condition: its type number and the localization key of its description.
	/// </summary>
	public class Cond
	{
		private int m_type;
		private string m_desc;

		public Cond(XmlElement element)
		{
			m_type = int.Parse(element.GetAttribute("type"));
			m_desc = element.GetAttribute("desc");
		}

		public int Type
		{
			get { return m_type; }
		}

		public string Desc
		{
			get { return m_desc; }
		}
	}
}
