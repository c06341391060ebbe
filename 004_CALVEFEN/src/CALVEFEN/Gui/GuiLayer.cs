using System;
using UnityEngine;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// A screen layer of immediate-mode controls. Update runs the handler once a frame (input and
    /// logic); OnGUI draws: the pre-GUI procedure, the elements in order, then the post-GUI
    /// procedure. A disabled layer does neither; a layer starts enabled.
    /// </summary>
    [Serializable]
    public class GuiLayer
    {
        private GuiElement[] m_elements = new GuiElement[0];
        private GUISkin m_skin;
        private Action m_handler;
        private Action m_preGuiProc;
        private Action m_postGuiProc;
        private Func<GuiElement, bool> m_filter;
        private bool m_enabled = true;

        public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
        {
            Initialize(new GuiElement[0], null, handler, preGuiProc, postGuiProc);
        }

        /// <summary>
        /// The filter, when given, decides for each element made with needFilter whether it takes
        /// input this frame.
        /// </summary>
        public void Initialize(GuiElement[] elements, GUISkin skin, Action handler, Action preGuiProc,
            Action postGuiProc = null, Func<GuiElement, bool> filter = null)
        {
            m_elements = elements;
            m_skin = skin;
            m_handler = handler;
            m_preGuiProc = preGuiProc;
            m_postGuiProc = postGuiProc;
            m_filter = filter;
        }

        public virtual bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// The per-frame handler; null leaves the layer drawn but deaf.
        /// </summary>
        public Action Handler
        {
            get { return m_handler; }
            set { m_handler = value; }
        }

        public void Update()
        {
            if (Enabled && m_handler != null)
            {
                m_handler();
            }
        }

        public void OnGUI()
        {
            if (!Enabled)
            {
                return;
            }
            if (m_skin != null)
            {
                GUI.skin = m_skin;
            }
            if (m_preGuiProc != null)
            {
                m_preGuiProc();
            }
            foreach (GuiElement element in m_elements)
            {
                element.OnGUI(!element.NeedFilter || m_filter == null || m_filter(element));
            }
            if (m_postGuiProc != null)
            {
                m_postGuiProc();
            }
        }
    }
}
