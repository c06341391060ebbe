/*
 * Reads an XML attribute value, returning null when either the element or the attribute is
 * missing, so callers can tell absence apart from an empty value.
 */
using System;
using System.Xml.Linq;

namespace CALVEFEN.Common
{
	public static class XUtility
	{
		/// <summary>
		/// 得到XML属性值
		/// </summary>
		/// <param name="element">XML元素</param>
		/// <param name="attributeName">属性名</param>
		/// <returns>属性值</returns>
		public static string GetAttributeValue(this XElement element, string attributeName)
		{
			var attrib = element == null ? null : element.Attribute(attributeName);
			return attrib == null ? null : attrib.Value;
		}
	}
}
