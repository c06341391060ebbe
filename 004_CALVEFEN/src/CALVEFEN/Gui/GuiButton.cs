/*
 * Three clickable controls drawn with Unity's immediate-mode GUI. Each class overrides the four
 * protected hooks declared by GuiButtonBase, one for each mix of text or image content and with or
 * without a style. GuiButton uses GUI.Button, which reports true on the frame a click is released.
 * GuiRepeatButton uses GUI.RepeatButton, which reports true on every frame the button is held.
 * GuiHoverButton extends the repeat button and also reports true when its own FingerTracer places
 * a touch inside the button's Rect.
 */
using UnityEngine;
using System;

namespace CALVEFEN.Gui
{
    public class GuiButton : GuiButtonBase
    {
        public GuiButton(LocLoader locLoader, GUIStyle style, bool visible, bool enabled,
            bool needFilter, Rect rect, bool withState)
            : base(locLoader, style, visible, enabled, needFilter, rect, withState)
        {

        }

        public GuiButton(string text, Texture image, GUIStyle style,
            bool visible, bool enabled, bool needFilter, Rect rect, bool withState)
            : base(text, image, style, visible, enabled, needFilter, rect, withState)
        {

        }
		
        protected override bool Button_Text()
        {
            return GUI.Button(Rect, Text);
        }

        protected override bool Button_Image()
        {
            return GUI.Button(Rect, Image);
        }

        protected override bool Button_TextStyle()
        {
            return GUI.Button(Rect, Text, Style);
        }

        protected override bool Button_ImageStyle()
        {
            return GUI.Button(Rect, Image, Style);
        }

    }

    public class GuiRepeatButton : GuiButtonBase
    {
        public GuiRepeatButton(LocLoader locLoader, GUIStyle style, bool visible, bool enabled,
            bool needFilter, Rect rect, bool withState)
            : base(locLoader, style, visible, enabled, needFilter, rect, withState)
        {

        }

        public GuiRepeatButton(string text, Texture image, GUIStyle style,
            bool visible, bool enabled, bool needFilter, Rect rect, bool withState)
            : base(text, image, style, visible, enabled, needFilter, rect, withState)
        {

        }
		
        protected override bool Button_Text()
        {
            // Unlike GUI.Button, this is true for each frame the pointer stays pressed on the
            // control, not just once per click.
            return GUI.RepeatButton(Rect, Text);
        }

        protected override bool Button_Image()
        {
            return GUI.RepeatButton(Rect, Image);
        }

        protected override bool Button_TextStyle()
        {
            return GUI.RepeatButton(Rect, Text, Style);
        }

        protected override bool Button_ImageStyle()
        {
            return GUI.RepeatButton(Rect, Image, Style);
        }
    }

    public class GuiHoverButton : GuiRepeatButton
    {
        /// <summary>
        /// Created per instance, so each hover button keeps its own touch-tracking state.
        /// </summary>
        private FingerTracer m_fingerTracer = new FingerTracer();

        public GuiHoverButton(LocLoader locLoader, GUIStyle style, bool visible, bool enabled,
            bool needFilter, Rect rect, bool withState)
            : base(locLoader, style, visible, enabled, needFilter, rect, withState)
        {

        }

        public GuiHoverButton(string text, Texture image, GUIStyle style,
            bool visible, bool enabled, bool needFilter, Rect rect, bool withState)
            : base(text, image, style, visible, enabled, needFilter, rect, withState)
        {

        }

        protected override bool Button_Text()
        {
            // Both values are computed before they are combined, so GetTouchInput runs every frame
            // even when the GUI press is already true, and the tracer keeps updating.
            bool press = base.Button_Text();
            bool touch = GetTouchInput(Rect);
            return press || touch;
        }

        protected override bool Button_Image()
        {
            bool press = base.Button_Image();
            bool touch = GetTouchInput(Rect);
            return press || touch;
        }

        protected override bool Button_TextStyle()
        {
            bool press = base.Button_TextStyle();
            bool touch = GetTouchInput(Rect);
            return press || touch;
        }

        protected override bool Button_ImageStyle()
        {
            bool press = base.Button_ImageStyle();
            bool touch = GetTouchInput(Rect);
            return press || touch;
        }

        /// <summary>
        /// True only when the tracer reports an update for this rect and the traced position lies
        /// inside it. Rect.Contains includes the min edges and excludes the max edges, so for a
        /// rect at (0,0) sized 100x50 the point (100,10) is outside.
        /// </summary>
        protected virtual bool GetTouchInput(Rect rect)
        {
            if (m_fingerTracer.UpdateTouchPos(rect))
                return rect.Contains(m_fingerTracer.TracePosition);

            return false;
        }
    }
}
