using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// One control of a GuiLayer: where it sits, how it looks and whether it is shown and takes
    /// input. The layer draws it through OnGUI.
    /// </summary>
    public abstract class GuiElement
    {
        private GUIStyle m_style;
        private bool m_visible;
        private bool m_enabled;
        private bool m_needFilter;
        private Rect m_rect;

        protected GuiElement(GUIStyle style, bool visible, bool enabled, bool needFilter, Rect rect)
        {
            m_style = style;
            m_visible = visible;
            m_enabled = enabled;
            m_needFilter = needFilter;
            m_rect = rect;
        }

        public GUIStyle Style
        {
            get { return m_style; }
            set { m_style = value; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Whether the layer's filter decides if this element takes input.
        /// </summary>
        public bool NeedFilter
        {
            get { return m_needFilter; }
        }

        public Rect Rect
        {
            get { return m_rect; }
            set { m_rect = value; }
        }

        /// <summary>
        /// Draws the element when it is visible; input tells whether it may react to the pointer.
        /// </summary>
        public void OnGUI(bool input)
        {
            if (m_visible)
            {
                Draw(input && m_enabled);
            }
        }

        /// <summary>
        /// An element with no content of its own shows only its style, which is drawn by the
        /// engine's skin.
        /// </summary>
        protected virtual void Draw(bool input)
        {
        }
    }
}
