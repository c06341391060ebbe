/*
 * Parses an XML string and fills a dictionary of hint entries keyed by their id attribute. The
 * constructor reads the children of the root's General element. LoadPropertyData applies the same
 * per-element parsing to any element passed in and writes into the same dictionary. GetData then
 * hands out stored entries by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace CALVEFEN
{
    public class XML_HintLoader
    {
        private Dictionary<string, HintDataBase> m_dicXmlData = new Dictionary<string, HintDataBase>();

        public XML_HintLoader(string xml, Localization loc)
        {
            XmlDocument innerXmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while the document
            // loads.
            innerXmlDoc.XmlResolver = null;
            innerXmlDoc.LoadXml(xml);
            XmlElement root = innerXmlDoc.DocumentElement;

            // The indexer gives the first child element named General, or null when there is none;
            // a null here makes LoadGeneralData throw on root.ChildNodes.
            LoadGeneralData(root["General"], loc);
        }

        public void LoadGeneralData(XmlElement root, Localization loc)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                // Comments, text and other non-element children are skipped.
                XmlElement eleNode = node as XmlElement;
                if (eleNode == null)
                    continue;

                HintType ht = HintDataPhrase.PhareType(eleNode.GetAttribute("Type"));
                HintDataBase hd = HintDataCreate.Instance.Create(ht);

                if (hd == null)
                    continue;

                // A missing attribute reads as an empty string rather than null.
                hd.ID = eleNode.GetAttribute("id");
                hd.eType = ht;
                hd.Icon = eleNode.GetAttribute("Icon");
                hd.Info = eleNode.GetAttribute("Text");
                // float.Parse throws on a missing or non-numeric OutTime and uses the invariant
                // culture's decimal separator.
                hd.OutTime = float.Parse(eleNode.GetAttribute("OutTime"), CultureInfo.InvariantCulture);
                hd.color = HintDataPhrase.PhareColor(eleNode.GetAttribute("FontColor"));
                // Indexer assignment means a later element with the same id replaces the earlier
                // one instead of throwing as Add would.
                m_dicXmlData[hd.ID] = hd;
            }
        }

        /// <summary>
        /// Entries land in the same dictionary as the General ones, so a matching id overwrites an
        /// entry loaded by the constructor.
        /// </summary>
        public void LoadPropertyData(XmlElement root, Localization loc)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement eleNode = node as XmlElement;
                if (eleNode == null)
                    continue;

                HintType ht = HintDataPhrase.PhareType(eleNode.GetAttribute("Type"));
                HintDataBase hd = HintDataCreate.Instance.Create(ht);

                if (hd == null)
                    continue;

                hd.ID = eleNode.GetAttribute("id");
                hd.eType = ht;
                hd.Icon = eleNode.GetAttribute("Icon");
                hd.Info = eleNode.GetAttribute("Text");
                hd.OutTime = float.Parse(eleNode.GetAttribute("OutTime"), CultureInfo.InvariantCulture);
                hd.color = HintDataPhrase.PhareColor(eleNode.GetAttribute("FontColor"));
                m_dicXmlData[hd.ID] = hd;
            }
        }

        /// <summary>
        /// Leaves data null when the id is unknown, and TryGetValue throws ArgumentNullException
        /// for a null id. On a hit, StartTime is reset on the stored object itself, so every caller
        /// gets and restarts the same instance.
        /// </summary>
        public void GetData(string strID, out HintDataBase data)
        {
            m_dicXmlData.TryGetValue(strID, out data);

            if (data != null)
                data.StartTime = 0f;
        }
    }
}
