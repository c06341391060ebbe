/*
 * Carries one iOS share entry parsed from an XML element: its integer id and the img, content,
 * url, imgUrl and title attribute strings, all readable through get-only properties. It mirrors
 * FBShareAndroidItem field for field.
 */
using System;
using System.Xml;


namespace CALVEFEN
{
    [Serializable]
    public class FBShareIosItem : ShareBase
    {
        private int m_id;
        private string m_strImg;
        private string m_strContent;
        private string m_strUrl;
        private string m_strImgUrl;
        private string m_strTitle;
        public FBShareIosItem(XmlElement element)
        {
            // int.Parse throws when the id attribute is missing or not numeric, and that aborts
            // FBShareData construction.
            m_id = int.Parse(element.GetAttribute("id"));
            m_strImg = element.GetAttribute("img");
            m_strContent = element.GetAttribute("content");
            m_strUrl = element.GetAttribute("url");
            m_strImgUrl = element.GetAttribute("imgUrl");
            m_strTitle = element.GetAttribute("title");
        }


        /// <summary>
        /// Yields an instance with Id 0 and null strings, because nothing else writes the private
        /// fields.
        /// </summary>
        public FBShareIosItem()
        {
        }

        public int Id
        {
            get
            {
                return m_id;
            }
        }

        public string Img
        {
            get
            {
                return m_strImg;
            }
        }

        public string Content
        {
            get
            {
                return m_strContent;
            }
        }

        public string Url
        {
            get
            {
                return m_strUrl;
            }
        }

        public string ImgUrl
        {
            get
            {
                return m_strImgUrl;
            }
        }

        public string Title
        {
            get
            {
                return m_strTitle;
            }
        }
    }
}
