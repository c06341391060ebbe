/*
 * Holds a text and an image for an element that ignores input; Draw paints only the image,
 * stretched over Rect, so Text is stored but not drawn by this class.
 */
using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// Shows a text or an image in Rect; it takes no input.
    /// </summary>
    public class GuiLabel : GuiElement
    {
        private string m_text;
        private Texture m_image;

        /// <summary>
        /// needFilter is false, so a layer's filter never touches this element.
        /// </summary>
        public GuiLabel(string text, Texture image, GUIStyle style, bool visible, bool enabled, Rect rect)
            : base(style, visible, enabled, false, rect)
        {
            m_text = text;
            m_image = image;
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public Texture Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        protected override void Draw(bool input)
        {
            if (m_image != null)
            {
                GUI.DrawTexture(Rect, m_image);
            }
        }
    }
}
