using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// A button drawn in Rect with its text (fixed or localized) or its image, with or without a
    /// style. Converted to bool it tells whether it was pressed in the last draw.
    /// </summary>
    public abstract class GuiButtonBase : GuiElement
    {
        private LocLoader m_locLoader;
        private string m_text;
        private Texture m_image;
        private bool m_withState;
        private bool m_pressed;

        protected GuiButtonBase(LocLoader locLoader, GUIStyle style, bool visible, bool enabled,
            bool needFilter, Rect rect, bool withState)
            : base(style, visible, enabled, needFilter, rect)
        {
            m_locLoader = locLoader;
            m_withState = withState;
        }

        protected GuiButtonBase(string text, Texture image, GUIStyle style,
            bool visible, bool enabled, bool needFilter, Rect rect, bool withState)
            : base(style, visible, enabled, needFilter, rect)
        {
            m_text = text;
            m_image = image;
            m_withState = withState;
        }

        /// <summary>
        /// The localized text when the button was made with a LocLoader; setting a text replaces
        /// it.
        /// </summary>
        public string Text
        {
            get { return m_locLoader != null ? m_locLoader.Text : m_text; }
            set
            {
                m_locLoader = null;
                m_text = value;
            }
        }

        public Texture Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        protected abstract bool Button_Text();

        protected abstract bool Button_Image();

        protected abstract bool Button_TextStyle();

        protected abstract bool Button_ImageStyle();

        /// <summary>
        /// A button with an image shows the image, otherwise its text. A press made while input is
        /// off does not count. With state, a press is kept until it is read.
        /// </summary>
        protected override void Draw(bool input)
        {
            bool pressed;
            if (m_image != null)
            {
                pressed = Style != null ? Button_ImageStyle() : Button_Image();
            }
            else
            {
                pressed = Style != null ? Button_TextStyle() : Button_Text();
            }
            pressed = pressed && input;
            m_pressed = m_withState ? m_pressed || pressed : pressed;
        }

        /// <summary>
        /// True when the visible button was pressed; reading clears the press, so a layer hidden
        /// since (and no longer drawn) does not read it again when shown.
        /// </summary>
        public static implicit operator bool(GuiButtonBase button)
        {
            if ((object)button == null || !button.Visible)
            {
                return false;
            }
            bool pressed = button.m_pressed;
            button.m_pressed = false;
            return pressed;
        }
    }
}
