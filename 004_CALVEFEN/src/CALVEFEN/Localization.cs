using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// The texts and GUI skins of one language, read from Localization/&lt;language&gt;; a language
	/// without a file falls back to English.
	/// </summary>
	public class Localization
	{
		private Dictionary<string, string> m_texts = new Dictionary<string, string>();
		private string m_language;

		/// <summary>
		/// language is a SystemLanguage name, as LanguageSetting.Id() gives.
		/// </summary>
		public Localization(string language)
		{
			m_language = language;
			TextAsset asset = Resources.Load("Localization/" + m_language, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				m_language = SystemLanguage.English.ToString();
				asset = Resources.Load("Localization/" + m_language, typeof(TextAsset)) as TextAsset;
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(asset.text);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null)
				{
					m_texts[element.GetAttribute("key")] = element.InnerText;
				}
			}
		}

		/// <summary>
		/// The text of this key; a missing key gives the key itself, so callers that format it
		/// still get a string.
		/// </summary>
		public string this[string key]
		{
			get
			{
				string text;
				return m_texts.TryGetValue(key, out text) ? text : key;
			}
		}

		/// <summary>
		/// The GUI skin of this name for the loaded language.
		/// </summary>
		public GUISkin LoadSkin(string name)
		{
			return Resources.Load("Skins/" + m_language + "/" + name, typeof(GUISkin)) as GUISkin;
		}
	}
}
