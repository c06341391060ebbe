using System;
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The chapters and their levels, read from the LevelList file.
	/// </summary>
	public class LevelList
	{
		public class Level
		{
			public int ID;
			/// <summary>
			/// The scene name, also the key of the level's dialogue and Ld entries.
			/// </summary>
			public string Name;
			public LevelMode Mode;
			public string ModePrefab;
			/// <summary>
			/// Star condition types (Level.ConditionType), parallel to Cond_Values.
			/// </summary>
			public List<int> Conds;
			public List<int> Cond_Values;
			public List<int> Award_Values;

			public Level(XmlElement element)
			{
				ID = int.Parse(element.GetAttribute("ID"));
				Name = element.GetAttribute("Name");
				Mode = (LevelMode)Enum.Parse(typeof(LevelMode), element.GetAttribute("Mode"));
				ModePrefab = element.GetAttribute("ModePrefab");
				Conds = ParseInts(element.GetAttribute("Conds"));
				Cond_Values = ParseInts(element.GetAttribute("Cond_Values"));
				Award_Values = ParseInts(element.GetAttribute("Award_Values"));
			}
		}

		public class Chapter
		{
			public int ID;
			public List<Level> Levels = new List<Level>();

			public Chapter(XmlElement element)
			{
				ID = int.Parse(element.GetAttribute("ID"));
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Level")
					{
						Levels.Add(new Level(child));
					}
				}
			}
		}

		private List<Chapter> m_chapters = new List<Chapter>();

		public List<Chapter> Chapters
		{
			get { return m_chapters; }
		}

		public LevelList(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "Chapter")
				{
					m_chapters.Add(new Chapter(element));
				}
			}
		}

		/// <summary>
		/// The level with this ID in any chapter, or null.
		/// </summary>
		public Level FindLevel(int id)
		{
			foreach (Chapter chapter in m_chapters)
			{
				Level level = chapter.Levels.Find(l => l.ID == id);
				if (level != null)
				{
					return level;
				}
			}
			return null;
		}

		/// <summary>
		/// "1,2,3" as a list; an empty attribute gives an empty list.
		/// </summary>
		internal static List<int> ParseInts(string text)
		{
			List<int> list = new List<int>();
			foreach (string item in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				list.Add(int.Parse(item));
			}
			return list;
		}
	}
}
