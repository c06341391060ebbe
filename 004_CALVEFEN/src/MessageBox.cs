/*
 * Shows a modal message box inside a GUI layer group. Show saves each layer's handler in the
 * group, clears it, and adds the box's own layer, so only the box reacts to input. InputUpdate is
 * installed as that layer's handler in Start and polls the buttons. On a press it removes the box,
 * gives the saved handlers back, drops the saved state and then calls the stored callback with the
 * button. Start must run before Show, because Show writes to labels and buttons that Initialize
 * creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CALVEFEN;
using CALVEFEN.Gui;

public class MessageBox : MonoBehaviour
{
    [Serializable]
    public class MessageBoxLayer : GuiLayer
    {
        public GuiLabel Background;
        public GuiLabel Message;

        public GuiButton Yes;
        public GuiButton No;
        public GuiButton Ok;

        public GUIStyle BackgroundStyle;
        public GUIStyle MessageStyle;

        public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
        {
            // Height is derived from width, so the panel keeps its aspect ratio: at 1280 wide it
            // is about 693 by 474, centred vertically.
            Background = new GuiLabel(string.Empty, null, this.BackgroundStyle, true, true,
                new Rect(
                    Screen.width * 0.500390625f - Screen.width * 0.541406250f * 0.5f,
                    Screen.height * 0.5f - Screen.width * 0.541406250f * 0.683982684f / 2f,
                    Screen.width * 0.541406250f,
                    Screen.width * 0.541406250f * 0.683982684f
                ));

            Message = new GuiLabel("Message", null, MessageStyle, true, true,
                new Rect(
                    Screen.width * 0.500390625f - Screen.width * 0.333593750f / 2f,
                    Screen.height * 0.415972222f - Screen.width * 0.333593750f * 0.437939068f / 2f,
                    Screen.width * 0.333593750f,
                    Screen.width * 0.333593750f * 0.437939068f
                ));

            // Each button is 0.15625 of screen width and 0.525 of that tall, so 200 by 105 at 1280
            // wide; Yes sits left of centre, No right, Ok centred.
            Yes = new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, "Auto.MessageBox.Yes"), null, false, true, true,
                new Rect(
                    Screen.width * 0.411718750f - Screen.width * 0.156250f / 2f,
                    Screen.height * 0.667361111f - Screen.width * 0.156250f * 0.525f / 2f,
                    Screen.width * 0.156250f,
                    Screen.width * 0.156250f * 0.525f
                ), false);

            No = new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, "Auto.MessageBox.No"), null, false, true, true,
                new Rect(
                    Screen.width * 0.589062500f - Screen.width * 0.156250f / 2f,
                    Screen.height * 0.667361111f - Screen.width * 0.156250f * 0.525f / 2f,
                    Screen.width * 0.156250f,
                    Screen.width * 0.156250f * 0.525f
                ), false);

            Ok = new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, "Auto.MessageBox.Ok"), null, false, true, true,
                new Rect(
                    Screen.width * 0.500000f - Screen.width * 0.156250f / 2f,
                    Screen.height * 0.667361111f - Screen.width * 0.156250f * 0.525f / 2f,
                    Screen.width * 0.156250f,
                    Screen.width * 0.156250f * 0.525f
                ), false);

            this.Initialize(new GuiElement[]
            {
                Background,
                Message,

                Yes,
                No,
                Ok,
            },
            GameApp.Instance.LocalizationEx.LoadSkin("MessageBox"),
            handler, preGuiProc, postGuiProc, null);
        }
    }
    public MessageBoxLayer m_layerMessageBox = new MessageBoxLayer();

    private GuiLayerGroup m_group;
    /// <summary>
    /// Maps each group layer to the handler it had before Show; null while no box is shown.
    /// </summary>
    private Dictionary<GuiLayer, Action> m_layerHandlers;
    private Action<Button> m_onPress;

    public enum Button
    {
        Ok,
        Yes,
        No,
    }
    
	// Use this for initialization
	void Start ()
    {
        // InputUpdate becomes the box layer's handler, with no pre-GUI step.
        m_layerMessageBox.Initialize(InputUpdate, null);
	}
	
    void InputUpdate()
    {
        Button button;

        // If several buttons test true in one call, Ok wins, then Yes, then No; with none pressed
        // the method returns and nothing changes.
        if (m_layerMessageBox.Ok)
        {
            button = Button.Ok;
        }
        else if (m_layerMessageBox.Yes)
        {
            button = Button.Yes;
        }
        else if (m_layerMessageBox.No)
        {
            button = Button.No;
        }
        else
        {
            return;
        }

        // The callback is cleared before its one call, so one dialog reports at most one press.
        Action<Button> onPress = m_onPress;
        m_onPress = null;

        // Only layers still in the group get their handler back, and the state is cleared before
        // the callback, so the callback may call Show again.
        m_group.Remove(m_layerMessageBox);
        foreach (var layer in m_group.Layers)
        {
            Action handler;
            if (m_layerHandlers.TryGetValue(layer, out handler))
            {
                layer.Handler = handler;
            }
        }
        m_layerHandlers = null;
        m_group = null;

        if (onPress != null)
        {
            onPress(button);
        }
    }

    /// <summary>
    /// Only Ok is visible; ShowYesNo shows only Yes and No.
    /// </summary>
    public void ShowOk(string message, GuiLayerGroup group, Action<Button> onPress)
    {
        this.Show(message, true, false, group, onPress);
    }
    public void ShowYesNo(string message, GuiLayerGroup group, Action<Button> onPress)
    {
        this.Show(message, false, true, group, onPress);
    }
    /// <summary>
    /// group must not be null, and a layer listed twice in it makes the dictionary Add throw.
    /// </summary>
    private void Show(string message, bool ok, bool yesNo, GuiLayerGroup group, Action<Button> onPress)
    {
        m_layerMessageBox.Message.Text = message;
        m_layerMessageBox.Ok.Visible = ok;
        m_layerMessageBox.Yes.Visible = yesNo;
        m_layerMessageBox.No.Visible = yesNo;
        
        m_layerHandlers = new Dictionary<GuiLayer, Action>();
        foreach (var layer in group.Layers)
        {
            m_layerHandlers.Add(layer, layer.Handler);
            layer.Handler = null;
        }
        m_onPress = onPress;
        m_group = group;
        // The box layer is added after the loop, so its own handler is neither saved nor cleared.
        m_group.Add(m_layerMessageBox);
    }
}
