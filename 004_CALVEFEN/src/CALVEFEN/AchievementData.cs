using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
	/// <summary>
	/// The achievement groups, read from the AchievementData file. A group's index in ListGroup is
	/// the group index the server and the profile use.
	/// </summary>
	public class AchievementData
	{
		public class Group
		{
			/// <summary>
			/// The name of the condition that advances this group.
			/// </summary>
			public string Conditon;
			public string Weapon;
			public List<AchievementRecord> RecordList = new List<AchievementRecord>();

			public Group(XmlElement element)
			{
				Conditon = element.GetAttribute("Conditon");
				Weapon = element.GetAttribute("Weapon");
				foreach (XmlNode node in element.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if (child != null && child.Name == "Record")
					{
						RecordList.Add(new AchievementRecord(child));
					}
				}
			}
		}

		private List<Group> m_listGroup = new List<Group>();

		public List<Group> ListGroup
		{
			get { return m_listGroup; }
		}

		public AchievementData(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == "Group")
				{
					m_listGroup.Add(new Group(element));
				}
			}
		}

		/// <summary>
		/// The indexes of the groups this condition advances, in group order; the caller raises
		/// each group's value in the profile.
		/// </summary>
		public List<int> Advance(CheckConditon conditon)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < m_listGroup.Count; i++)
			{
				if (conditon.Match(m_listGroup[i]))
				{
					list.Add(i);
				}
			}
			return list;
		}
	}
}
