/*
 * Parses tutorial XML once, at construction, into a list of FirstOpen entries. Each entry holds a
 * panel name and its steps in document order, and each step holds an image and a description read
 * from attributes. Callers then look up the steps for a panel by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
namespace CALVEFEN
{
    /*
     * 教程的数据
     */
	public class TutorialData
	{
		public class FirstOpenTutorial
		{
			public class TutorialStep
			{
				private string m_strImage = string.Empty;
				private string m_strDesctipt = string.Empty;
				/// <summary>
				/// GetAttribute returns an empty string when an attribute is absent, so a step
				/// missing "image" or "desctipt" keeps empty strings, not null.
				/// </summary>
				public TutorialStep(XmlElement element)
				{
					m_strImage = element.GetAttribute("image");
					m_strDesctipt = element.GetAttribute("desctipt");
				}

				public string Image { get { return m_strImage; } }
				public string Desctipt { get { return m_strDesctipt; } }

			}

			private string m_strPanel = string.Empty;
			private List<TutorialStep> m_lstStep = new List<TutorialStep>();
			public FirstOpenTutorial(XmlElement element)
			{

				m_strPanel = element.GetAttribute("panel");
				var itor = element.ChildNodes.GetEnumerator();
				while (itor.MoveNext())
				{
					// Text, comment and whitespace nodes are not XmlElement, so the as-cast yields
					// null and they are skipped; only children named exactly "Step" become steps.
					XmlElement subElement = itor.Current as XmlElement;
					if (subElement == null)
						continue;
					if (subElement.Name == "Step")
					{
						TutorialStep step = new TutorialStep(subElement);
						m_lstStep.Add(step);
					}
				}
			}

			public string Panel { get { return m_strPanel; } }
			public List<TutorialStep> StepList { get { return m_lstStep; } }


		}


		private List<FirstOpenTutorial> m_firstopenTutorial = new List<FirstOpenTutorial>();
		public TutorialData(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// LoadXml throws on malformed XML, and nothing here catches it, so a bad string fails
			// the constructor.
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			var iter = root.ChildNodes.GetEnumerator();
			while (iter.MoveNext())
			{
				XmlElement element = iter.Current as XmlElement;
				if (element == null)
					continue;
				if (element.Name == "FirstOpen")
				{
					FirstOpenTutorial tutorial = new FirstOpenTutorial(element);
					m_firstopenTutorial.Add(tutorial);
				}
			}
		}

		/// <summary>
		/// Returns the list of the first entry whose Panel matches, or a new empty list for an
		/// unknown panel; the matched list is the stored one, so changing it changes the parsed
		/// data.
		/// </summary>
		public List<FirstOpenTutorial.TutorialStep> GetFistOpenTutorialSteps(string strPanel)
		{
			foreach (var i in m_firstopenTutorial)
			{
				if (i.Panel == strPanel)
				{
					return i.StepList;
				}
			}
			return new List<FirstOpenTutorial.TutorialStep>();
		}

	}
}
