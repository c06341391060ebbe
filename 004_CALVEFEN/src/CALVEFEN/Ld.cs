using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// One level event: pictures or a dialogue shown when an enemy (Name, a prefab name) spawns or
	/// dies, or once Time seconds have passed.
	/// </summary>
	public class Ld
	{
		/// <summary>
		/// An LdType value.
		/// </summary>
		public int Type;
		/// <summary>
		/// Seconds into the level; 0 when the entry is triggered by an enemy.
		/// </summary>
		public float Time;
		/// <summary>
		/// Triggered by the enemy's death rather than its spawn.
		/// </summary>
		public bool Kill;
		public string Name;
		public string EName;
		/// <summary>
		/// The dialogue name of an LdTalk entry.
		/// </summary>
		public string Talk;
		/// <summary>
		/// The tutorial step this entry marks, or -1.
		/// </summary>
		public int Event;
		public List<string> Pictures = new List<string>();
		public List<string> Heads = new List<string>();
		public List<string> Names = new List<string>();
		public List<string> Contents = new List<string>();

		public Ld(XmlElement element)
		{
			Type = (int)System.Enum.Parse(typeof(LdType), element.GetAttribute("Type"));
			Time = element.HasAttribute("Time") ? float.Parse(element.GetAttribute("Time"), CultureInfo.InvariantCulture) : 0f;
			Kill = element.GetAttribute("Kill") == "true";
			Name = element.GetAttribute("Name");
			EName = element.GetAttribute("EName");
			Talk = element.GetAttribute("Talk");
			Event = element.HasAttribute("Event") ? int.Parse(element.GetAttribute("Event")) : -1;
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement picture = node as XmlElement;
				if (picture != null && picture.Name == "Picture")
				{
					Pictures.Add(picture.GetAttribute("Image"));
					Heads.Add(picture.GetAttribute("Head"));
					Names.Add(picture.GetAttribute("Name"));
					Contents.Add(picture.GetAttribute("Content"));
				}
			}
		}
	}
}
