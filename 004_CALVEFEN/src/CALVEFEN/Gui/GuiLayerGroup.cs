using System;
using System.Collections.Generic;

namespace CALVEFEN.Gui
{
    /// <summary>
    /// The layers on screen, drawn and updated in the order they were added, so a later layer
    /// lies on top.
    /// </summary>
    public class GuiLayerGroup
    {
        private List<GuiLayer> m_layers = new List<GuiLayer>();

        public IEnumerable<GuiLayer> Layers
        {
            get { return m_layers; }
        }

        public void Add(GuiLayer layer)
        {
            if (m_layers.Contains(layer))
            {
                throw new ArgumentException("The layer is already in the group");
            }
            m_layers.Add(layer);
        }

        public void Remove(GuiLayer layer)
        {
            m_layers.Remove(layer);
        }

        /// <summary>
        /// Runs over a copy, so a handler may add or remove layers.
        /// </summary>
        public void Update()
        {
            foreach (GuiLayer layer in m_layers.ToArray())
            {
                layer.Update();
            }
        }

        public void OnGUI()
        {
            foreach (GuiLayer layer in m_layers.ToArray())
            {
                layer.OnGUI();
            }
        }
    }
}
