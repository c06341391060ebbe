using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// An element without text or image: a styled area whose rect and visibility the owner moves
    /// and switches (hint icons, markers).
    /// </summary>
    public class GuiDummy : GuiElement
    {
        public GuiDummy(GUIStyle style, bool visible, bool enabled, Rect rect)
            : base(style, visible, enabled, false, rect)
        {

        }
    }
}
