using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// The lines of one dialogue, read from the Dialogues file; each line's words are a
	/// localization key.
	/// </summary>
	public class DialogueData
	{
		public class Speaking
		{
			public string Person;
			public string Words;
		}

		private List<Speaking> m_content;

		/// <summary>
		/// Null when the Dialogues file has no dialogue of this name.
		/// </summary>
		public IEnumerable<Speaking> Content
		{
			get { return m_content; }
		}

		public DialogueData(string name, Localization loc)
		{
			TextAsset asset = Resources.Load("Dialogues", typeof(TextAsset)) as TextAsset;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(asset.text);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null || element.GetAttribute("Name") != name)
					continue;
				m_content = new List<Speaking>();
				foreach (XmlNode line in element.ChildNodes)
				{
					XmlElement speaking = line as XmlElement;
					if (speaking != null)
					{
						m_content.Add(new Speaking { Person = speaking.GetAttribute("Person"), Words = loc[speaking.GetAttribute("Words")] });
					}
				}
				break;
			}
		}
	}
}
