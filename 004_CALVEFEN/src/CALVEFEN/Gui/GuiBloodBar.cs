/*
 * Draws a health bar centered on CenterPoint, which can move every frame, and takes only the width
 * and height from Rect. Draw saves GUI.color, applies the same color with AlphaValue as alpha,
 * paints the frame and then the bar cut to Percent from the left, and restores the color.
 */
using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// A health bar drawn around CenterPoint with the size of Rect: the frame, then the bar cut
    /// to Percent, faded by AlphaValue.
    /// </summary>
    public class GuiBloodBar : GuiElement
    {
        private Texture m_frame;
        private Texture m_bar;
        private Vector2 m_centerPoint;
        private float m_percent = 1f;
        private float m_alphaValue = 1f;

        /// <summary>
        /// Starts hidden and enabled, with no style or filter; the owner must set Visible to show
        /// it.
        /// </summary>
        public GuiBloodBar(Texture frame, Texture bar, Rect rect)
            : base(null, false, true, false, rect)
        {
            m_frame = frame;
            m_bar = bar;
        }

        public Vector2 CenterPoint
        {
            get { return m_centerPoint; }
            set { m_centerPoint = value; }
        }

        /// <summary>
        /// The filled share, 0 to 1.
        /// </summary>
        public float Percent
        {
            get { return m_percent; }
            set { m_percent = Mathf.Clamp01(value); }
        }

        public float AlphaValue
        {
            get { return m_alphaValue; }
            set { m_alphaValue = value; }
        }

        protected override void Draw(bool input)
        {
            // Example: a CenterPoint of (100, 50) and a 60 by 10 Rect give a rect at (70, 45).
            Rect rect = new Rect(m_centerPoint.x - Rect.width / 2, m_centerPoint.y - Rect.height / 2, Rect.width, Rect.height);
            Color color = GUI.color;
            GUI.color = new Color(color.r, color.g, color.b, m_alphaValue);
            if (m_frame != null)
            {
                GUI.DrawTexture(rect, m_frame);
            }
            if (m_bar != null)
            {
                // At Percent 0.5 the bar is 30 wide; the whole texture is stretched into that
                // width, not cropped.
                GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width * m_percent, rect.height), m_bar);
            }
            GUI.color = color;
        }
    }
}
