/*
 * Holds one Android share entry read from an XML element's attributes: an integer id plus the img,
 * content, url, imgUrl and title strings, exposed through get-only properties.
 */
using System;
using System.Xml;

namespace CALVEFEN
{
    [Serializable]
    public class FBShareAndroidItem : ShareBase
    {
        private int m_id;
        private string m_strImg;
        private string m_strContent;
        private string m_strUrl;
        private string m_strImgUrl;
        private string m_strTitle;
        public FBShareAndroidItem(XmlElement element)
        {
            // If the id attribute is absent or not an integer, int.Parse throws, and the parse of
            // the enclosing document fails with it.
            m_id = int.Parse(element.GetAttribute("id"));
            m_strImg = element.GetAttribute("img");
            m_strContent = element.GetAttribute("content");
            m_strUrl = element.GetAttribute("url");
            m_strImgUrl = element.GetAttribute("imgUrl");
            m_strTitle = element.GetAttribute("title");
        }


        /// <summary>
        /// Leaves Id at 0 and every string null, since no member writes the private fields
        /// afterwards.
        /// </summary>
        public FBShareAndroidItem()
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
