/*
 * Parses a SKU catalogue XML string into two lists, one built from the children of a "google"
 * element and one from the children of an "ios" element under the root, and answers queries over
 * them. The constructor fills both lists once, in document order. Every query method then walks a
 * list from the start, so a SKU listed twice resolves to its first entry. No method adds or
 * removes items after construction, but the list getters hand out the live lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALVEFEN
{
    public class CGoogleSkuData
    {
        private List<CGoogleSkuItem> m_googleListSku = new List<CGoogleSkuItem>();
        private List<CIosSkuItem> m_iosListSku = new List<CIosSkuItem>();

        public CGoogleSkuData(String xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities that the
            // document refers to.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            // Only direct children of the root are examined, and non-element nodes and other
            // element names are skipped. Several google or ios sections are all appended to the
            // same list.
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                if (element.Name == "google")
                {
                    foreach (XmlNode nodeChild in element.ChildNodes)
                    {
                        XmlElement elementChild = nodeChild as XmlElement;
                        if (elementChild == null)
                            continue;
                        m_googleListSku.Add(new CGoogleSkuItem(elementChild));
                    }
                }
                else if (element.Name == "ios")
                {
                    foreach (XmlNode nodeChild in element.ChildNodes)
                    {
                        XmlElement elementChild = nodeChild as XmlElement;
                        if (elementChild == null)
                            continue;
                        m_iosListSku.Add(new CIosSkuItem(elementChild));
                    }
                }
            }
        }


        public List<string> GetGoogleManageSet()
        {
            List<string> listResult = new List<string>();
            foreach (CGoogleSkuItem item in m_googleListSku)
            {
                // Only a Comsume of exactly 1 is kept. Given items with Comsume 1, 0 and 2, this
                // returns one SKU and GetGoogleUnManageSet returns one; the third shows up only in
                // GetGoogleAllSet.
                if (item.Comsume == 1)
                {

                    listResult.Add(item.Sku);
                }
            }
            return listResult;
        }

        public List<string> GetGoogleUnManageSet()
        {
            List<string> listResult = new List<string>();
            foreach (CGoogleSkuItem item in m_googleListSku)
            {
                if (item.Comsume == 0)
                {
                    listResult.Add(item.Sku);
                }
            }
            return listResult;
        }

        public List<string> GetGoogleAllSet()
        {
            List<string> listResult = new List<string>();
            foreach (CGoogleSkuItem item in m_googleListSku)
            {
                listResult.Add(item.Sku);
            }
            return listResult;
        }

        public List<string> GetIosAllSet()
        {
            List<string> listResult = new List<string>();
            foreach (CIosSkuItem item in m_iosListSku)
            {
                listResult.Add(item.Sku);
            }
            return listResult;
        }

        public List<CGoogleSkuItem> GetGoogleSkuList()
        {
            // Returns the stored list itself, so a caller that changes it also changes what later
            // queries on this object see.
            return m_googleListSku;
        }

        public List<CIosSkuItem> GetIosSkuList()
        {
            return m_iosListSku;
        }

        public double GetGoogleSkuDollarVById( String id)
        {
            // This is a linear search for the first item whose Sku equals id. A 0 result comes
            // back both for an unknown id and for an item whose value is 0, so the result alone
            // cannot tell the two apart.
            foreach (CGoogleSkuItem item in m_googleListSku)
            {
                if (item.Sku.Equals(id))
                {
                    return item.DollarV;
                }
            }
            return 0;
        }

        public int GetGoogleSkuEmoneyById(String id)
        {
            foreach (CGoogleSkuItem item in m_googleListSku)
            {
                if (item.Sku.Equals(id))
                {
                    return item.Emoney;
                }
            }
            return 0;
        }

        public int GetIosSkuEmoneyById(String id)
        {
            // This is the same first-match search over the iOS list, with 0 returned for an
            // unknown id.
            foreach (CIosSkuItem item in m_iosListSku)
            {
                if (item.Sku.Equals(id))
                {
                    return item.Emoney;
                }
            }
            return 0;
        }

        public double GetIosSkuDollarVById(String id)
        {
            foreach (CIosSkuItem item in m_iosListSku)
            {
                if (item.Sku.Equals(id))
                {
                    return item.DollarV;
                }
            }
            return 0;
        }
    }
}
