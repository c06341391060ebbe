/*
 * Drives the top-down tactics view as a state machine that OnHandle steps once per frame. Begin
 * and BeginTurret blend a tactics camera out of the FPS camera, and when the blend ends the view
 * moves into stay-station selection, prop use or turret placement; BackToFPSView blends the camera
 * back and finishes in Ended. In the interactive states, touch drag and pinch move the camera, and
 * taps are raycast from it to place props or turrets on the turret map, delete turrets, set a
 * turret's facing, or pick a stay station. Show keeps the visibility of stay stations, turret
 * hints, the turret map, the props layer and the back button in step with the state.
 * SelectTacticsView loads the camera, its limits and the turret map from a TacticsView object in
 * the scene.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;
using Aperture;

public partial class PlayerController : Pawn, IAttackTarget, IEnemyTarget {

    [Serializable]
    public partial class TacticsViewLayer : GuiLayer {

        /// <summary>
        /// Maximum length, in world units, of the rays cast for taps.
        /// </summary>
        const float TraceRayLength = 100.0f;

        public GuiButton Back;
        public Texture BackImage;
        public TurretLimit[] m_turretLimits;
        /// <summary>
        /// Seconds for one full camera blend. Each frame adds Time.deltaTime divided by this value
        /// to the blend progress, so 0.5 takes about 30 frames at 60 fps.
        /// </summary>
        public float m_cameraTransformTime;

        #region FSM

        public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null) {

            // The button is a square whose side is 7.5% of the screen width. Both its size and the
            // offset that centres it use width only, so it stays square at any aspect ratio.
            Back = new GuiButton("Back",
                                BackImage,
                                null,
                                false,
                                true,
                                true,
                                new Rect(Screen.width * 0.04453125f - Screen.width * 0.075f / 2, Screen.height * 0.07916667f - Screen.width * 0.075f * 1 / 2, Screen.width * 0.075f, Screen.width * 0.075f * 1), false);

            Initialize(new GuiElement[] { Back }, GameApp.Instance.LocalizationEx.LoadSkin("TacticsView"), handler, preGuiProc, postGuiProc, null);
        }

        public State CurrentState { get { return m_state; } }

        /// <summary>
        /// The view starts closed, and Restore opens it from this state.
        /// </summary>
        State m_state = State.Ended;
        TurretManager m_turretManager = new TurretManager();
        /// <summary>
        /// Its Update result is used each frame as the tap point, or null when there is no tap.
        /// </summary>
        ClickInput m_clickInput = new ClickInput();

        PlayerController m_player;
        TacticsCamera m_camera;
        GameObject m_turretMap;
        PropItem m_prop;
        TurretItem m_turretItem;
        Turret m_currTurret;

        bool m_showStayStations;
        bool m_showTurrets;
        bool m_showTurretMap;
        /// <summary>
        /// These four flags record what Show last applied, so Show re-applies only the parts that
        /// change.
        /// </summary>
        bool m_showPropsLayer;

        SlideManager m_slideManager;
        /// <summary>
        /// The TacticsView object currently loaded. SelectTacticsView skips reloading when asked
        /// for the same one.
        /// </summary>
        GameObject m_currentTurretMapGo = null;

        public TurretManager turretManager {
            get {
                return m_turretManager;
            }
        }

        public bool bShowTurretMap {
            get {
                return m_showTurretMap;
            }
        }

        public void Initialize(PlayerController player) {

            m_player = player;
            // Layout 0 is loaded straight away, so the scene is expected to hold a TacticsView
            // with index 0.
            SelectTacticsView(0);
        }

        /// <summary>
        /// 选取TacticsView场景布局
        /// </summary>
        /// <param name="index"></param>
        public void SelectTacticsView(int index) {
            //得到Level中的所有的TacticsView场景布局
            TacticsView[] tacticsViews = UnityEngine.Object.FindObjectsOfType<TacticsView>();
            // The bound check compares index with the number of TacticsView objects, not with
            // their index values, so the indices are expected to run from 0 to n-1.
            if (index >= tacticsViews.Length) {
                return;
            }
            //查找指定index索引的布局
            GameObject tacticsViewGo = null;
            foreach (var item in tacticsViews) {
                if (item.index == index) {
                    tacticsViewGo = item.gameObject;
                    break;
                }
            }
            //如果当前布局不为该布局则取出布局中的数据
            if (m_currentTurretMapGo != tacticsViewGo) {
                // The two limiter points may be placed at any opposite corners, because
                // component-wise Min and Max turn them into lower and upper bounds. For example, A
                // (10,0,-5) and B (2,5,8) give (2,0,-5) and (10,5,8).
                Vector3 lmtAPos = tacticsViewGo.transform.Find("CameraLimiter_A").position;
                Vector3 lmtBPos = tacticsViewGo.transform.Find("CameraLimiter_B").position;
                m_camera = new TacticsCamera(tacticsViewGo.transform.Find("Camera").camera, Vector3.Min(lmtAPos, lmtBPos), Vector3.Max(lmtAPos, lmtBPos));

                m_turretMap = tacticsViewGo.transform.Find("TurretMap").gameObject;
                if (m_turretMap)
                    m_turretMap.SetActive(false);

                m_currentTurretMapGo = tacticsViewGo;

                // Every time a new layout loads, OnHandle and OnGui are registered again and a new
                // SlideManager is bound to this layer.
                Initialize(new Action(OnHandle), new Action(OnGui));
                m_slideManager = new SlideManager(this);
            }
            else if (m_currentTurretMapGo == null) {
                UnityEngine.Debug.Log("No 'TacticsView' object found");
            }
        }

        void OnGui() {
            // Lets every StayStation actor draw its own GUI while this layer runs.
            foreach (var item in Level.Instance.Actors) {
                if (item is StayStation)
                    item.GuiProc();
            }
        }

        void OnHandle() {

            // Transition states only advance the camera blend, Ended does nothing, and every
            // interactive state goes through ProcessNormalState.
            switch (m_state) {
                case State.Begin: State_Begin(); break;
                case State.End: State_End(); break;
                case State.BeginTurret: State_BeginTurret(); break;
                case State.Ended: break;
                default:
                    ProcessNormalState();
                    break;
            }
        }

        void ProcessNormalState() {
            // default state...
            Vector2? point = null;
            var touchInputData = GameApp.Instance.TouchInputData_Scaled;
            Vector3 offsetValue = touchInputData.Offset;
            // Pan offset and pinch scale share one vector, with the scale in z, so a single zero
            // test below covers both.
            offsetValue.z = touchInputData.Scale;
            var o = m_clickInput.Update(touchInputData);
            point = (Vector2?)o;

            // Pan and zoom are frozen during SelectSlide, so the drag there only aims the slide.
            if (m_state != State.SelectSlide && offsetValue != Vector3.zero) {
                m_camera.OffsetScreen(-offsetValue);
            }
            switch (m_state) {
                case State.UseProp: State_UseProp(point); break;
                case State.PlaceTurret:
                    {
                        State_PlaceTurret(point);
                    }
                    break;
                case State.DeleteTurret:
                    {
                        State_DeleteTurret(point);
                    }
                    break;
                case State.DirectionTurret:
                    {
                        State_DirectionTurret(point);
                    }
                    break;
                case State.SelectStayStation:
                    // Taps made while the pointer is over a UI widget are ignored here, so
                    // pressing a menu does not also pick a stay station.
                    if (UICamera.hoveredObject != null)
                        break;
                    State_SelectStayStation(point);
                    break;
                case State.SelectSlide: State_SelectSlide(); break;
                default:
                    // Any state without a case here throws.
                    throw new ArgumentException(string.Format("Unexcepted tactics view state '{0}'", m_state));
            }
            // The turret delete toggle is visible only while turrets are being placed or deleted.
            if (m_state == State.PlaceTurret || m_state == State.DeleteTurret)
            {
                Level.Instance.ViewModelEx.Context.fpsMenu.TurretDeleteShow = true;
            }
            else
            {
                Level.Instance.ViewModelEx.Context.fpsMenu.TurretDeleteShow = false;
            }
        }

        #region Public API

        public bool Restore(PropItem prop) {
            // Returns true only when the view was closed and is now opening. Begin and End throw
            // because a camera blend is running. In the two selection states the prop is swapped
            // in place, and the view moves to prop use or back to stay selection. Turret and slide
            // states ignore the call and return false.
            switch (m_state) {
                case State.Begin:
                case State.End:
                    throw new InvalidOperationException("In transform");
                case State.Ended:
                    Begin(prop);
                    return true;
                case State.SelectStayStation:
                case State.UseProp:
                    SetProp(prop);
                    if (prop != null) {
                        UseProp();
                    }
                    else {
                        SelectStayStation();
                    }
                    break;
                case State.SelectSlide:
                case State.PlaceTurret:
                case State.DeleteTurret:
                case State.DirectionTurret:
                case State.BeginTurret:
                case State.EndTurret:
                case State.EndedTurret:
                    break;
                default:
                    throw new ArgumentException(string.Format("Unknown tactics view state '{0}'", m_state));
            }
            return false;
        }

        public bool RestoreTurret(TurretItem turretItem) {
            // BeginTurret runs whatever the current state is, so this always restarts the camera
            // blend and returns true.
            BeginTurret(turretItem);
            return true;
        }

        /// <summary>
        /// 打开战术面板
        /// </summary>
        /// <param name="prop"></param>
        void Begin(PropItem prop) {
            // The tactics camera becomes the current camera and every overlay is hidden.
            // State_Begin then waits for the blend to finish before showing anything.
            Level.Instance.CurrentCamera = ViewCamera;

            Enabled = true;
            ShowStayStations(false);
            ShowTurrets(false);
            ShowTurretMap(false);
            ShowPropsLayer(false);
            ShowBackButton(false);
            m_state = State.Begin;

            // A null prop keeps whatever m_prop was set before.
            if (prop != null) {
                SetProp(prop);
            }
            // Starts the blend from the FPS camera's current pose, and State_Begin advances it
            // each frame.
            m_camera.ToTacticsView(Level.Instance.Player.m_layerFps.Camera);
        }

        void BeginTurret(TurretItem prop) {
            Level.Instance.CurrentCamera = ViewCamera;

            Enabled = true;
            ShowStayStations(false);
            ShowTurrets(false);
            ShowTurretMap(false);
            ShowPropsLayer(false);
            ShowBackButton(false);
            m_state = State.BeginTurret;

            if (prop != null) {
                SetTurret(prop);
            }
            m_camera.ToTacticsView(Level.Instance.Player.m_layerFps.Camera);
        }

        public void EnterDeleteTurret(bool bEnter) {
            // Entering delete mode also clears the turret selection. Leaving it goes back to
            // placing only if delete mode was active, and any other state is left alone.
            if (true == bEnter) {
                m_state = State.DeleteTurret;
                Level.Instance.Player.m_layerProps.TurretsNoSelect();
            }
            else {
                if (m_state == State.DeleteTurret) {
                    m_state = State.PlaceTurret;
                }
            }
        }

        void State_Begin() {
            // Transform returns false once the blend is complete, so the next state is chosen on
            // the first frame after the camera arrives.
            if (!m_camera.Transform(Time.deltaTime / m_cameraTransformTime)) {
                if (m_prop != null) {
                    UseProp();
                }
                else {
                    SelectStayStation();
                }
            }
        }

        void State_BeginTurret() {
            if (!m_camera.Transform(Time.deltaTime / m_cameraTransformTime)) {
                // Without a turret item, the state stays BeginTurret after the blend ends.
                if (m_turretItem != null) {
                    UseTurret();
                }
            }
        }

        /// <summary>
        /// 返回fps面板
        /// </summary>
        public void BackToFPSView() {
            //新手指引面板表现
            if (GuideComm.Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_USE_LASER)) {
                GuideComm.Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_USE_LASER);
            }
            // The guide step above is advanced before this check, so it runs even when the call
            // then throws.
            if (m_state == State.End || m_state == State.Ended) {
                throw new InvalidOperationException("Already ended");
            }

            m_player.m_layerProps.ResetPropButtonImage(m_prop);
            m_player.m_layerProps.SetTurretTacticsView();
            // The reverse blend starts from the tactics camera's pose, and the End state lets
            // State_End drive it to completion.
            m_camera.ToFpsView(Level.Instance.Player.m_layerFps.Camera);
            m_state = State.End;
            m_player.ChangeToFirstPerson();
            // Only the stay stations stay visible during the return blend.
            Show(true, false, false, false, false, false);
            m_player.m_layerProps.BackToFpsView();
        }

        public bool IsInFPSView() {
            // Returns true only while the view is open and the props layer reports the turret
            // tactics view. It is false whenever the view is ending or closed.
            if (m_state == State.End || m_state == State.Ended)return false;
            if (!m_player.m_layerProps.IsInTurretTacticesView()) return false;
            return true;
        }

        void State_End() {
            if (!m_camera.Transform(Time.deltaTime / m_cameraTransformTime)) {
                Ended();
            }
        }

        void Ended() {
            // Disables the layer, keeps the stay stations and the props layer visible, and hands
            // control back to the FPS layer. The game is unpaused only when a prop had been set.
            m_state = State.Ended;
            Enabled = false;
            Show(true, false, false, false, true, false);
            Player.m_layerFps.Restore();
            if (m_prop != null) {
                m_player.PauseGame(false);//取消选中道具后去掉道具菜单的暂停
            }
        }

        void UseProp() {//长存道具的选择
            // Prop use shows every overlay, including the turret hints for the current prop's
            // resource.
            m_state = State.UseProp;
            Show(true, true, true, true, true, true);
        }

        void UseTurret() {
            // Works like UseProp but leaves the props layer hidden and opens the turret menu.
            m_state = State.PlaceTurret;
            Show(true, true, true, true, false, true);
            Level.Instance.ViewModelEx.Context.fpsMenu.ShowTurretsMenu(true);
        }

        #endregion

        void SetProp(PropItem prop) {
            m_prop = prop;
        }

        public void SetTurret(TurretItem prop) {
            this.m_turretItem = prop;
        }

        public void UseTurret(TurretItem prop) {//道具界面点击炮台进行的处理
            // Unlike the private overload, this enters placement directly with no camera blend. It
            // pauses the level, shows the turret map and leaves the other overlays as they are.
            m_state = State.PlaceTurret;
            Level.Instance.Pause(true);
            ShowTurretMap(true);
            Level.Instance.ViewModelEx.Context.fpsMenu.ShowTurretsMenu(true);
            this.m_turretItem = prop;
        }

        public TurretItem GetTurret() {
            return m_turretItem;
        }

        public void OnUsePlaceCallBack(bool result) {
            // On a failed reply nothing changes and the view stays in prop use.
            if (result) {
                m_player.OnUsedPropItem(m_prop);

                m_player.m_layerProps.ResetPropButtonImage(m_prop);
                m_player.PauseGame(false);
                SelectStayStation();
            }
        }

        void State_UseProp(Vector2? screenPoint) {
            // Place props need a tap on the turret map, and Slide props need a drag that
            // SlideManager handles.
            switch (m_prop.Operation) {
                case PropItemType.OperationMode.Place:
                    if (screenPoint != null) {
                        // While MsgItemInfo reports a use request in flight, taps are ignored.
                        if (MsgItemInfo.IsSendingUseItem)
                            return;
                        RaycastHit hit;
                        // Taps that land on the UI are not passed on to the scene.
                        if (UICamera.Raycast(screenPoint.Value, out hit)) {
                            break;
                        }
                        // The ray tests both the turret map and scene geometry. The prop is placed
                        // only when the first hit HitTest returns is on the turret map layer and
                        // the prop still has a positive Count.
                        RaycastHit? raycastHit = Trace(screenPoint.Value, StaticLayer.TurretMapMask | StaticLayer.SceneMask);
                        if (raycastHit != null && m_prop.Count > 0) {
                            if (raycastHit.Value.transform.gameObject.layer == StaticLayer.TurretMap) {
                                // The turret is created locally before the use request is sent.
                                // OnUsePlaceCallBack marks the item as used only when the reply
                                // succeeds.
                                m_turretManager.Create(m_prop, raycastHit.Value.point, raycastHit.Value.normal, m_turretLimits);
                                new MsgItemInfo().SendUseItem(m_prop.ID, 1, OnUsePlaceCallBack);

                                // Only the prop with ID 0 has its count lowered here, and the
                                // guide is told once that count reaches zero.
                                if (m_prop.ID == 0) {
                                    m_prop.Count--;
                                    if (m_prop.Count <= 0 && NewGuideHelper.Instance != null) {
                                        NewGuideHelper.Instance.FinishUseOutTower();
                                    }
                                }
                                LogUseItemToWeb(m_prop.TypeID);
                            }
                        }
                    }
                    break;
                case PropItemType.OperationMode.Slide:
                    var touchInputData = GameApp.Instance.TouchInputData;
                    // A slide starts only on an active touch, meaning a non-zero position and
                    // sequence, and only when SlideManager.Start accepts it.
                    if (touchInputData.Position != Vector2.zero && touchInputData.Sequence != 0) {
                        if (m_slideManager.Start()) {
                            m_state = State.SelectSlide;
                            m_slideManager.ShowSlide(true);
                        }
                    }
                    break;
                default:
                    throw new ArgumentException(string.Format("Unexcepted prop operation '{0}'", m_prop.Operation));
            }
        }

        void State_PlaceTurret(Vector2? screenPoint) {
            if (screenPoint != null) {
                RaycastHit hit;
                if (UICamera.Raycast(screenPoint.Value, out hit)) {
                    return;
                }

                RaycastHit? raycastHit = Trace(screenPoint.Value, StaticLayer.TurretMapMask | StaticLayer.SceneMask);
                if (raycastHit != null) {
                    if (raycastHit.Value.transform.gameObject.layer == StaticLayer.TurretMap) {
                        // PlaceSelectTurret reports whether the props layer has a turret selected.
                        // Only then is a turret created at the hit point and normal.
                        bool bHaveSelected = Level.Instance.Player.m_layerProps.PlaceSelectTurret();
                        if (bHaveSelected == true) {
                            m_currTurret = m_turretManager.CreateTurret(m_turretItem, raycastHit.Value.point, raycastHit.Value.normal, null);
                            DirectionTurret currDir = m_currTurret.GetComponent<DirectionTurret>();
                            // Turrets with a DirectionTurret component wait in the DirectionTurret
                            // state for a tap that sets their facing. Other turrets finish
                            // placement at once and unpause the game.
                            if (null != currDir) {
                                m_state = State.DirectionTurret;
                                Level.Instance.ViewModelEx.Context.fpsMenu.DirectionTowerShow = true;
                            }
                            else {
                                m_player.PauseGame(false);
                                ShowTurretMap(false);
                                Level.Instance.Player.m_layerProps.TurretsNoSelect();
                                if (NewGuideHelper.Instance != null)
                                    NewGuideHelper.Instance.BeginTurretshowBack();
                            }
                        }
                        else {
                            // With no turret selected, placement is cancelled, and a hint appears
                            // if the turret limit has been reached.
                            m_player.PauseGame(false);
                            ShowTurretMap(false);
                            Level.Instance.Player.m_layerProps.TurretsNoSelect();
                            if (Level.Instance.Player.m_layerProps.IsFullTurrets()) {
                                Level.Instance.Player.HintLayerEx.AddHintText("TextHint.TurretFull", HintType.HT_None);
                            }
                        }
                        //新手指引面板表现
                        if (GuideComm.Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_USE_LASER)) {
                            GuideComm.Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_USE_LASER);
                        }
                    }
                }
            }
        }

        void State_DeleteTurret(Vector2? screenPoint) {
            if (screenPoint != null) {
                RaycastHit hit;
                if (UICamera.Raycast(screenPoint.Value, out hit)) {
                    return;
                }

                // Deletion casts against the turret layer. The Turret component is looked up on
                // the hit object's root, so a tap on any child part finds it.
                RaycastHit? raycastHit = Trace(screenPoint.Value, StaticLayer.TurretMask | StaticLayer.SceneMask);
                if (raycastHit != null) {
                    if (raycastHit.Value.transform.gameObject.layer == StaticLayer.Turret) {
                        Turret turret = raycastHit.Value.transform.root.gameObject.GetComponent<Turret>();
                        if (turret) {
                            turret.DestroySelf();
                        }
                    }
                }
            }
        }

        void State_DirectionTurret(Vector2? screenPoint) {
            if (screenPoint != null) {
                RaycastHit hit;
                if (UICamera.Raycast(screenPoint.Value, out hit)) {
                    return;
                }

                RaycastHit? raycastHit = Trace(screenPoint.Value, StaticLayer.TurretMask | StaticLayer.SceneMask);
                if (raycastHit != null) {
                    if (raycastHit.Value.transform.gameObject.layer == StaticLayer.Turret) {
                        // The facing comes from the tag of whatever turret-layer object was hit,
                        // and it is applied to the turret created last.
                        DirectionTurret currDir = m_currTurret.GetComponent<DirectionTurret>();
                        if (null != currDir) {
                            currDir.HideDirection(raycastHit.Value.transform.gameObject.tag);
                            Level.Instance.ViewModelEx.Context.fpsMenu.DirectionTowerShow = false;
                            m_player.PauseGame(false);
                            ShowTurretMap(false);
                            Level.Instance.Player.m_layerProps.TurretsNoSelect();
                        }
                    }
                }
            }
        }

        public void EnableStayPositions(bool bEnabled) {
            // Sets EnabledStay on every stay station, which controls whether
            // State_SelectStayStation accepts it.
            foreach (var item in Level.Instance.StayStations) {
                item.EnabledStay = bEnabled;
            }
        }

        public void SelectNextStay() {
            // Picks the station after the player's current one, wrapping to the first. With
            // stations [A,B,C] and current C, the loop leaves nextStay at C, and the check below
            // replaces it with A. A current station that is null or not in the list also falls
            // through to A.
            StayStation nextStay = null;
            foreach (var item in Level.Instance.StayStations) {
                if (nextStay != null) {
                    nextStay = item;
                    break;
                }
                if (Player.StayStation == item) {
                    nextStay = item;
                }
            }
            if (Player.StayStation == nextStay && Level.Instance.StayStations.Count() > 0) {
                nextStay = Level.Instance.StayStations.ElementAt(0);
            }
            Player.StayStation = nextStay;
            Player.UpdateJoyStick(false, true);
        }

        public void SelectClosestStay() {
            // A linear scan that keeps the station nearest the player. On equal distances the
            // earlier station stays chosen.
            StayStation closestStay = null;
            foreach (var item in Level.Instance.StayStations) {
                if (closestStay == null) {
                    closestStay = item;
                }
                else {
                    var newDist = Vector3.Distance(item.transform.position, Player.transform.position);
                    var oldDist = Vector3.Distance(closestStay.transform.position, Player.transform.position);
                    if (newDist < oldDist) {//比当前最近的还近则替换为最近的驻足点
                        closestStay = item;
                    }
                }
            }
            Player.StayStation = closestStay;
            Player.UpdateJoyStick(false, true);
        }

        void SelectStayStation() {
            // Stay selection shows the stay stations, turret hints, props layer and back button,
            // and hides the prop hints and the turret map.
            m_state = State.SelectStayStation;
            Show(true, true, false, false, true, true);
        }

        void State_SelectStayStation(Vector2? screenPoint) {

            if (screenPoint != null) {
                StayStation stayStation = TraceT<StayStation>(screenPoint.Value, StaticLayer.StayStationMask);
                // Disabled stations cannot be chosen. A valid pick moves the player there and
                // returns to the FPS view.
                if (stayStation && stayStation.EnabledStay) {
                    Player.StayStation = stayStation;
                    Player.UpdateJoyStick(false, true);
                    BackToFPSView();
                }
            }
        }

        void OnSelectSlideCallBack(bool result) {
            if (!result)
                return;
            // Marks the prop as used only after a successful reply. The slide itself is created
            // before the request is sent.
            m_player.OnUsedPropItem(m_prop);
        }

        void State_SelectSlide() {
            // While the finger is down, only the validity indicator updates. On release, a valid
            // offset deploys the prop, sends the use request and returns to stay selection. An
            // invalid offset, or a request already in flight, drops back to UseProp for another
            // try.
            if (m_slideManager.CheckReleased()) {
                m_slideManager.ShowSlide(false);
                if (m_slideManager.OffsetValid && !MsgItemInfo.IsSendingUseItem) {
                    m_slideManager.Create(m_prop);
                    new MsgItemInfo().SendUseItem(m_prop.ID, 1, OnSelectSlideCallBack);
                    LogUseItemToWeb(m_prop.TypeID);
                    m_player.m_layerProps.ResetPropButtonImage(m_prop);
                    SelectStayStation();
                    m_player.PauseGame(false);
                }
                else {
                    m_state = State.UseProp;
                }
            }
            else {
                m_slideManager.ShowValid(m_slideManager.OffsetValid);
            }
        }

        /// <summary>
        /// Returns the T on the root of the first hit, or null when there are no hits or that root
        /// lacks a T. Later hits are not checked.
        /// </summary>
        T TraceT<T>(Vector2 point, int layerMask) where T : Component {
            // Construct a ray from the current touch coordinates
            Ray ray = ViewCamera.ScreenPointToRay(new Vector3(point.x, point.y, 0.0f));
            var hits = HitTest.Test(ray, TraceRayLength, layerMask);
            if (hits != null) {
                {
                    var o = hits[0].transform.root.GetComponent<T>();
                    if (o) {
                        return o;
                    }
                }
            }
            return null;
        }

        RaycastHit? Trace(Vector2 point, int layerMask) {
            // Construct a ray from the current touch coordinates
            Ray ray = ViewCamera.ScreenPointToRay(new Vector3(point.x, point.y, 0.0f));
            // Returns the first hit HitTest reports, or null when the ray hits nothing on the
            // given layers.
            var hits = HitTest.Test(ray, TraceRayLength, layerMask);
            if (hits != null) {
                return hits[0];
            }
            return null;
        }

        /// <summary>
        /// The arguments are, in order: stay stations, turret hints, hints for the current prop,
        /// turret map, props layer and back button. The cached flags skip repeated work, but the
        /// prop hints and the back button are re-applied on every call.
        /// </summary>
        void Show(bool stayStations, bool turrets, bool turretHint, bool turretMap, bool propsLayer, bool back) {
            if (m_showStayStations != stayStations) {
                ShowStayStations(stayStations);
            }
            if (m_showTurrets != turrets) {
                ShowTurrets(turrets);
            }
            if (m_prop != null) {
                //只能部署长存道具炮台
                m_turretManager.ShowHints(turretHint, m_prop.ResName);
            }
            else {
                m_turretManager.ShowHints(false);
            }
            if (m_showTurretMap != turretMap) {
                ShowTurretMap(turretMap);
            }
            if (m_showPropsLayer != propsLayer) {
                ShowPropsLayer(propsLayer);
            }
            ShowBackButton(back);
        }

        void ShowStayStations(bool show) {
            foreach (var item in Level.Instance.StayStations) {
                item.Show(show);
            }
            m_showStayStations = show;
        }

        void ShowTurrets(bool show) {
            m_turretManager.ShowHints(show);
            m_showTurrets = show;
        }

        void ShowTurretMap(bool show) {
            // SetActive toggles the whole turret map object, which also turns its colliders on or
            // off for the placement raycasts.
            m_turretMap.SetActive(show);
            m_showTurretMap = show;
        }

        void ShowPropsLayer(bool show) {
            // Showing or hiding the props layer enables or disables that whole layer.
            m_player.m_layerProps.Enabled = show;
            m_showPropsLayer = show;
        }
        public void ShowBackButton(bool show) {

            var inGameVM = Level.Instance.ViewModelEx;
            if (show) {
                inGameVM.ShowBack(true);
            }
            else {
                inGameVM.ShowBack(false);
            }
        }

        PlayerController Player {
            get {
                return m_player;
            }
        }

        public IEnumerable<Turret> Turrets {
            get {
                return m_turretManager.Turrets;
            }
        }

        public Action<Turret> OnCreateTurret {
            get {
                return m_turretManager.OnCreate;
            }
            set {
                m_turretManager.OnCreate = value;
            }
        }

        Camera ViewCamera {
            get {
                return m_camera.Camera;
            }
        }

        void LogUseItemToWeb(int itemId) {
            int levelId = 0;
            PlayerProfile profile = GameApp.Instance.Profile;
            if (profile.gameMode == PlayerProfile.GameMode.X_Mode) {
                // Level ids for analytics: X mode gives 30000 + wave, so wave 5 becomes 30005. PVP
                // always gives 99999, Normal uses the level config ID, and any other mode or the tutorial gives 0.
                levelId = 30000 + profile.CurrentWaveID;
            }
            else if (profile.gameMode == PlayerProfile.GameMode.PVPMode) {
                levelId = 99999;
            }
            else if (profile.gameMode == PlayerProfile.GameMode.Normal && !profile.NewGuide) {
                levelId = GameApp.Instance.Profile.CurrentLevelConfig.ID;
            }
            // Reports the item use with the game mode, the level id worked out above, and the item
            // type id.
            Singleton<UmengEventStatistics>.Instance.EventCountInBattle(UmengEventStatistics.EVENT_COUNT.E_USE_ITEM, profile.gameMode, levelId, itemId);
        }
        #endregion


        #region TacticsCamera

        public partial class TacticsCamera {
            const float ScrollScreenFactor = 0.15f;
            const float ScaleScreenFactor = 0.2f;
            const float MinCameraFov = 30.0f;
            const float MaxCameraFov = 60.0f;

            public TacticsCamera(Camera camera, Vector3 minLimiter, Vector3 maxLimiter) {

                m_camera = camera;
                m_minLimiter = minLimiter;
                m_maxLimiter = maxLimiter;
            }

            Camera m_camera;
            Vector3 m_minLimiter;
            Vector3 m_maxLimiter;
            /// <summary>
            /// The start and end poses of the current blend, captured when the blend begins.
            /// </summary>
            CameraTransform m_destView;
            CameraTransform m_srcView;
            /// <summary>
            /// Blend progress from 0 to 1. Transform clamps it to exactly 1, so the completion test
            /// can use equality.
            /// </summary>
            float m_progress;
            bool m_toFpsView;

            public void ToTacticsView(Camera src) {
                m_camera.gameObject.SetActive(true);
                // NewTransform records the tactics camera's current pose as the destination before
                // Apply moves the camera to the FPS pose. This order is needed, or the blend would
                // end at the FPS pose.
                NewTransform(src, m_camera, false);
                m_srcView.Apply(m_camera);
            }

            public void ToFpsView(Camera dest) {
                NewTransform(m_camera, dest, true);
            }

            void NewTransform(Camera src, Camera dest, bool toFpsView) {
                // Both poses are snapshots taken now, so later movement of the FPS camera does not
                // change this blend.
                m_srcView = new CameraTransform(src);
                m_destView = new CameraTransform(dest);
                m_progress = 0;
                m_toFpsView = toFpsView;
            }

            public bool Transform(float offsetPercent) {

                if (m_progress < 1) {
                    // Prog in [0, 1)...
                    {
                        // For example, progress 0.95 plus a step of 0.1 gives 1.05. That is
                        // clamped to 1, and this frame applies the exact end pose.
                        m_progress += offsetPercent;
                        if (m_progress > 1) {
                            m_progress = 1;
                        }
                    }

                    CameraTransform o = CameraTransform.Lerp(m_srcView, m_destView, m_progress);
                    o.Apply(m_camera);
                }

                if (m_progress == 1) {
                    // After a return blend the camera is hidden and reset to the pose it had
                    // before the blend. The next ToTacticsView therefore blends back to where the
                    // player left the tactics view.
                    if (m_toFpsView) {
                        m_camera.gameObject.SetActive(false);
                        m_srcView.Apply(m_camera);
                    }

                    // Once the blend is complete, the position passes through ClampSceneLimiter on
                    // this call and on every later call while progress stays at 1.
                    m_camera.transform.position = ClampSceneLimiter(m_camera.transform.position);

                    // Progress is full, complete...
                    return false;
                }

                // Transforming...
                return true;
            }
        }
        #endregion
    }
}
