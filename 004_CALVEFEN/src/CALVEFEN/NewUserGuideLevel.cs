/*
 * Loads guide settings from XML, keyed by each root child's name attribute, and checks whether the
 * current player's level is below the level configured for a name. NeedTip reaches the profile and
 * the loaded table through GameApp.Instance, and it returns false while no profile is set.
 */
using System.Collections.Generic;
using System.Xml;


namespace CALVEFEN
{
    public class NewUserGuideLevel
    {
        Dictionary<string, NewUserGuideLevelConfig> dic = new Dictionary<string, NewUserGuideLevelConfig>();

        public NewUserGuideLevel(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                // A repeated name makes Dictionary.Add throw, which fails the whole load.
                dic.Add(element.GetAttribute("name"), new NewUserGuideLevelConfig(element));
            }
        }

        public Dictionary<string, NewUserGuideLevelConfig> AllDic
        {
            get { return dic; }
        }

        public NewUserGuideLevelConfig FindByName(string name)
        {
            if (dic.ContainsKey(name))
                return dic[name];
            return null;
        }

        /// <summary>
        /// With player level 3 and a config Lev of 5, strTip becomes the config's Tip and true is
        /// returned. At level 5 or above, or for an unknown name, strTip is left unchanged and
        /// false is returned.
        /// </summary>
        public static bool NeedTip(ref string strTip, string name)
        {
            PlayerProfile profile = GameApp.Instance.Profile;
            if (profile != null)
            {
                NewUserGuideLevelConfig newUserConfig = GameApp.Instance.GuideLevel.FindByName(name);
                if (newUserConfig != null && profile.Level < newUserConfig.Lev)
                {
                    strTip = newUserConfig.Tip;
                    return true;
                }
            }


            return false;
        }
    }
}
