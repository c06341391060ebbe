/*
 * Parses an XML string into a list of Cond objects, one for each direct child element of the root
 * named Cond. Other children are ignored, and nested Cond elements are not searched. External
 * entity resolution is turned off before loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN {
	/// <summary>
	/// 存储条件数据
	/// </summary>
	public class CondData
	{
		#region memberVariables
		private List<Cond> m_Conds = new List<Cond>();
		#endregion
		
		#region properties
		public List<Cond> Conds
		{
			get { return m_Conds; }
		}
		#endregion
		
		#region function
		public CondData(string xml) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
	        foreach (XmlNode node in root.ChildNodes)
	        {
	            XmlElement element = node as XmlElement;
	            if (element != null && element.Name == "Cond")
	            {
	                Cond cond = new Cond(element);
					m_Conds.Add(cond);
	            }
	        }
		}
		#endregion
		
		#region method
		/// <summary>
		/// Returns -1 when no Cond has this type. If several match, returns the first index.
		/// </summary>
		public int FindCondIndexByType(int type) {
			return m_Conds.FindIndex(
				delegate(Cond cond)
				{
					return cond.Type == type;
				}
				);
		}
		#endregion
	}
}
