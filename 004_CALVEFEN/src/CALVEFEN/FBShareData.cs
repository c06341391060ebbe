/*
 * Builds two id-keyed lookups of share entries from an XML string, one from the children of an
 * "android" element and one from the children of an "ios" element under the root. The constructor
 * parses everything up front. The two getters then do keyed lookups and return null for any id
 * that was not loaded.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
    public class FBShareData
    {
        private Dictionary<int, FBShareAndroidItem> m_fbShareAndroidDict = new Dictionary<int, FBShareAndroidItem>();
        private Dictionary<int, FBShareIosItem> m_fbShareIosDict = new Dictionary<int, FBShareIosItem>();
        public FBShareData(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            // Other root children and non-element nodes are ignored, and each child of a platform
            // section becomes one entry.
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                if (element.Name == "android")
                {
                    foreach (XmlNode nodechild in element.ChildNodes)
                    {
                        XmlElement elementChild = nodechild as XmlElement;
                        if (elementChild == null)
                            continue;
                        FBShareAndroidItem item = new FBShareAndroidItem(elementChild);
                        // Dictionary.Add throws on a repeated key, so two entries sharing an id
                        // within one platform make construction fail. The same id may still appear
                        // once under android and once under ios.
                        m_fbShareAndroidDict.Add(item.Id, item);
                    }
                }
                else if (element.Name == "ios")
                {
                    foreach (XmlNode nodechild in element.ChildNodes)
                    {
                        XmlElement elementChild = nodechild as XmlElement;
                        if (elementChild == null)
                            continue;
                        FBShareIosItem item = new FBShareIosItem(elementChild);
                        m_fbShareIosDict.Add(item.Id, item);
                    }
                }
            }
        }

        public FBShareAndroidItem GetAndroidItemInfoById(int id)
        {
            FBShareAndroidItem item = null;
            // On a miss, TryGetValue leaves item null, so both branches yield null for an unknown
            // id.
            if (m_fbShareAndroidDict.TryGetValue(id, out item))
                return item;
            return null;
        }



        public FBShareIosItem GetIosItemInfoById(int id)
        {
            FBShareIosItem item;
            if (m_fbShareIosDict.TryGetValue(id, out item))
                return item;
            return null;
        }
    }
}
