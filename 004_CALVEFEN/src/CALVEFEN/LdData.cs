using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// Every level's Ld entries, read from the LdData file.
	/// </summary>
	public class LdData
	{
		/// <summary>
		/// Seconds a picture stays before a tap may move on.
		/// </summary>
		public float Duration;
		public List<LevelLds> LevelLds = new List<LevelLds>();

		public LdData(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			Duration = float.Parse(root.GetAttribute("Duration"), CultureInfo.InvariantCulture);
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "LevelLds")
				{
					LevelLds.Add(new LevelLds(element));
				}
			}
		}

		/// <summary>
		/// The index in LevelLds of this level's entries, or -1.
		/// </summary>
		public int FindLLdsIndexByLevel(string level)
		{
			return LevelLds.FindIndex(l => l.Level == level);
		}
	}
}
