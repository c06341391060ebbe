/*
 * Runs a scripted conversation. Initialize shows the talk UI, hides the FPS and prop menus, and
 * disables FPS input and joysticks before handing the dialogue's lines to the nested layer. Each
 * OnHandle advances the layer's enumerator, which writes the next speaker's portrait and words
 * into the talk UI view model. When the lines run out, OnEnd destroys this object, restores the
 * hidden UI and input, and notifies the level.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using CALVEFEN.Gui;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    [Serializable]
    public class DialogueLayer : GuiLayer
    {
        public GuiButton Continue;
        public GuiLabel Speaking;

        public GUIStyle ContinueStyle;
        public GUIStyle SpeakingStyle;

        private IEnumerator<DialogueData.Speaking> m_speaking;

        private Dialogue m_dialogue;

        public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
        {
            // A button covering the whole screen, so a tap anywhere counts. For an odd width such
            // as 1025, the x offset is 512.5 - 512 = 0.5, because Screen.width / 2 is integer
            // division.
            Continue = new GuiButton(string.Empty, null, ContinueStyle, true, true, true, new Rect(Screen.width * 0.5f - Screen.width / 2, Screen.height * 0.5f - Screen.height / 2, (float)Screen.width, (float)Screen.height), false);
            Speaking = new GuiLabel(string.Empty, null, SpeakingStyle, true, true, new Rect(Screen.width * 0.5003906f - 388f, Screen.height * 0.6590278f - 245f, 777f, 491f));
            Initialize(new GuiElement[]
            {
                Continue,
                Speaking
            }, GameApp.Instance.LocalizationEx.LoadSkin("Dialogue"), handler, preGuiProc, postGuiProc, null);
        }

        public void Initialize(IEnumerable<DialogueData.Speaking> speaking, Dialogue dialogue)
        {
            // The layer's own handler is empty, so lines advance only through the outer OnHandle.
            Initialize(new Action(this._OnHandle), (Action)null, (Action)null);
            m_speaking = speaking.GetEnumerator();
            m_dialogue = dialogue;

            LoadNext();
        }

        private void _OnHandle()
        {
        }

        public void OnHandle()
        {
            LoadNext();
        }

        private void LoadNext()
        {
            // Past the last line the dialogue ends and no further UI is written.
            if (!m_speaking.MoveNext())
            {
                m_dialogue.OnEnd();
                return;
            }

            var speaking = m_speaking.Current;

            var vm = Level.Instance.ViewModelEx;
            vm.Context.talkUI.Bg = null;
            // PersonImage throws for any speaker other than the two known names, which aborts
            // loading this line.
            vm.Context.talkUI.Bg = m_dialogue.PersonImage(speaking.Person);
            vm.Context.talkUI.Content = speaking.Words;
        }
    }

    public DialogueLayer m_layerDialogue = new DialogueLayer();

    public Texture2D m_sunny;

    public Texture2D m_charles;

    public void Initialize(DialogueData dialogue)
    {
        var vm = Level.Instance.ViewModelEx;
        vm.Context.talkUI.OnShow(true);
        vm.Context.fpsMenu.OnShow(false);
        vm.Context.fpsMenu.ShowPropsMenu(false);

        Level.Instance.Player.FPSLayer.InputEnabled = false;
        Level.Instance.Player.UpdateJoyStick(false, false);
        // The first line is loaded last, so an empty dialogue's OnEnd restores what is hidden above.
        m_layerDialogue.Initialize(dialogue.Content, this);
    }

    public void OnHandle()
    {
        m_layerDialogue.OnHandle();
    }

    private void OnEnd()
    {
        // Destroy takes effect at the end of the frame, so the restoration below still runs.
        GameObject.Destroy(this.gameObject);
        var vm = Level.Instance.ViewModelEx;
        vm.Context.talkUI.OnShow(false);
        vm.Context.fpsMenu.OnShow(true);
        vm.Context.fpsMenu.ShowPropsMenu(true);
        // Any pressed FPS button is cleared before input is turned back on.
        Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eNone;
        Level.Instance.Player.FPSLayer.InputEnabled = true;
        Level.Instance.Player.UpdateJoyStick(true, true);
        Level.Instance.OnFinishDialogue();
    }

    private Texture2D PersonImage(string name)
    {
        switch (name)
        {
            case "Sunny":
                return m_sunny;
            case "Charles":
                return m_charles;
            default:
                throw new ArgumentException(string.Format("Unknown dialogue person '{0}'", name));
        }
    }
}
