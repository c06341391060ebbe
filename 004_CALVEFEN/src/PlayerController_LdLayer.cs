/*
 * Runs a modal sequence of pictures. Start pauses the level, hides the FPS and props menus, blocks
 * player input and shows entry 0 of the assigned Ld. Each mouse click that comes after the
 * configured Duration shows the next entry, and a click after the last entry calls Stop. Stop
 * unpauses the level, restores the menus and input, and tells the level the sequence is over.
 * OnUpdate blinks the tip once Duration has passed since the last change, and the advancing click
 * hides the tip again. The Ld setter has to be called before Start, because Start reads its
 * Pictures list.
 */
using System;
using System.Linq;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController : Pawn, IAttackTarget, IEnemyTarget {
    public partial class LdLayer : GuiLayer {

        public void Initialize() {
            // Passes OnHandle and OnUpdate to the base layer's three-slot Initialize and leaves
            // the middle slot null.
            Initialize(new Action(OnHandle), null, new Action(OnUpdate));
        }

        void OnHandle() {

            if (m_run && InputManager.GetMouseButtonDown(0)) {
                // Clicks that arrive sooner than Duration after the last change are dropped. For
                // example, with Duration 2 and the last change at 10.0, a click at 11.5 does
                // nothing and a click at 12.1 advances.
                if (Time.time < m_lastTime + GameApp.Instance.LdData.Duration) {
                    return;
                }
                // m_next is the index of the picture to show next. Once it reaches Pictures.Count,
                // the click ends the sequence instead.
                if (m_next < m_ld.Pictures.Count) {
                    SetPicture(m_next++);
                } else {
                    Stop();
                }
                // Resetting the timestamp also restarts the delay before OnUpdate starts blinking
                // the tip.
                m_lastTime = Time.time;
                var inGameVM = Level.Instance.ViewModelEx;
                if (inGameVM != null)
                {
                    inGameVM.Context.picUI.TipShow = false;
                }
                m_show = false;
            }
        }

        void OnUpdate() {

            if (m_run) {
                if (Time.time > m_lastTime + GameApp.Instance.LdData.Duration) {
                    var inGameVM = Level.Instance.ViewModelEx;
                    if (inGameVM != null) {
                        // PingPong with length 0.5 runs 0→0.5→0 once per second, so the tip is on
                        // for half of each second and off for the other half.
                        inGameVM.Context.picUI.TipShow = Mathf.PingPong(Time.time, 0.5f) > 0.25f;
                    }
                    if (!m_show) {
                        m_show = true;
                    }
                }
            }
        }

        public CALVEFEN.Ld Ld {
            set {
                m_ld = value;
            }
        }

        public void Start() {

            // An Ld with no pictures leaves the layer idle and the level unpaused.
            if (0 < m_ld.Pictures.Count) {
                m_run = true;
                m_show = false;
                m_lastTime = Time.time;
                // Picture 0 is shown below, so the first accepted click moves on to index 1.
                m_next = 1;
                
                Level.Instance.Pause(true);
                var inGameVM = Level.Instance.ViewModelEx;
                if (inGameVM != null) {
                    inGameVM.Context.fpsMenu.OnShow(false);
                    inGameVM.Context.fpsMenu.ShowPropsMenu(false);
                    inGameVM.Context.picUI.TipShow = false;
                    inGameVM.Context.picUI.OnShow(true);
                }

                //prohibit input
                Level.Instance.Player.FPSLayer.InputEnabled = false;
                Level.Instance.Player.UpdateJoyStick(false, false);
                //show item
                SetPicture(0);
                LdManager.bLayerActive = true;
            }
        }

        public void Stop() {

            m_run = false;
            Level.Instance.Pause(false);

            Picture.Image = null;
            var inGameVM = Level.Instance.ViewModelEx;
            if (inGameVM != null) {
                // The FPS menu comes back only when the tactics view is ending or closed. The
                // props menu is restored in every case.
                if (Level.Instance.Player.m_layerTacticsView.CurrentState == PlayerController.TacticsViewLayer.State.End ||
                    Level.Instance.Player.m_layerTacticsView.CurrentState == PlayerController.TacticsViewLayer.State.Ended) {
                    inGameVM.Context.fpsMenu.OnShow(true);
                }
                inGameVM.Context.fpsMenu.ShowPropsMenu(true);
                inGameVM.Context.picUI.OnShow(false);
            }
            //permit player input
            Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eNone;
            Level.Instance.Player.FPSLayer.InputEnabled = true;
            Level.Instance.Player.UpdateJoyStick(true, true);
            //stop ld event
            Level.Instance.OnFinishLd();
            Level.Instance.Player.m_layerProps.EndPropGuide();
            LdManager.bLayerActive = false;
        }

        void SetPicture(int index) {

            // Pictures, Heads, Names and Contents are read at the same index, so each of the other
            // lists needs at least as many entries as Pictures. A failed load, or an asset that is
            // not a Texture2D, leaves the texture null through the as-cast.
            string ldResName = m_ld.Pictures[index];
            var texture = Resources.Load(ldResName) as Texture2D;

            string headResName = m_ld.Heads[index];
            Texture2D headTexture = Resources.Load(headResName) as Texture2D;

            string name = m_ld.Names[index];
            string text = m_ld.Contents[index];

            var inGameVM = Level.Instance.ViewModelEx;
            if (inGameVM != null) {
                inGameVM.Context.picUI.Bg = texture;
                inGameVM.Context.picUI.HeadImage = headTexture;
                inGameVM.Context.picUI.content = text;
                inGameVM.Context.picUI.LocName = name;
            }
        }
    }
}
