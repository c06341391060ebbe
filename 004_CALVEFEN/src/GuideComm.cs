/*
 * Runs the game's two tutorial systems. The forced guide keeps its progress as one integer step.
 * Function guides keep their completion as bits in three integers, covering step indexes 0 to 95.
 * Progress is held in static fields and loaded from the player profile in Update when the user
 * changes or a cached value is still unset. Each advance is sent through
 * MsgRoleInfo.SendGuideCommon, as type 0 with the forced step or as type 1 to 3 with a bit
 * position. Hard-input groups show UIMask, pass chosen objects to its SetObjectLayer, pause the
 * level and clear the public input flags until the step is advanced. Tip markers are placed on a
 * panel descendant whose name is the item's slot index, and the timed parts run as coroutines
 * started by method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CALVEFEN;
using UnityEngine;


/// <summary>
/// Reached through the static Instance set in Awake. The progress fields are static, so they
/// outlive this component and are shared by every instance.
/// </summary>
public class GuideComm : MonoBehaviour
{
    #region 强制引导
    //强制引导
    public List<ForceGuideGroup> m_LstForceGuide;

    //当前 强制引导
    private ForceGuideGroup m_curGuideGroup;

    // 功能引导 
    public List<FuncGuideGroup> m_LstFuncGuide;

    /// <summary>
    /// Profile ID whose progress is cached. It stays -1 until the first Update that sees a profile.
    /// </summary>
    private static int m_nUserId = -1;

    /// <summary>
    /// Maps a logical forced step to the GUIDE_FORCE_STEP whose number indexes m_LstForceGuide. For
    /// example, UPGRADE_TURRENT reads the group in slot (int)BUY_WEAPON, and BUY_WEAPON reads slot
    /// (int)DOCK4_OUT. Steps that are not keys here get no group from GetForceGuideGroup.
    /// </summary>
    private Dictionary<GUIDE_FORCE_STEP, GUIDE_FORCE_STEP> dicGuideObjIndex = new Dictionary<GUIDE_FORCE_STEP, GUIDE_FORCE_STEP>()
    {
        {GUIDE_FORCE_STEP.DOCK1_OUT, GUIDE_FORCE_STEP.DOCK1_OUT},
        {GUIDE_FORCE_STEP.DOCK2_OUT, GUIDE_FORCE_STEP.DOCK2_OUT},
        {GUIDE_FORCE_STEP.UPGRADE_TURRENT, GUIDE_FORCE_STEP.BUY_WEAPON},
        {GUIDE_FORCE_STEP.DOCK3_OUT, GUIDE_FORCE_STEP.UPGRADE_TURRENT},
        {GUIDE_FORCE_STEP.DOCK4_OUT, GUIDE_FORCE_STEP.DOCK3_OUT},
        {GUIDE_FORCE_STEP.BUY_WEAPON, GUIDE_FORCE_STEP.DOCK4_OUT},
        {GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN, GUIDE_FORCE_STEP.End},
        {GUIDE_FORCE_STEP.UPGRADE_WEAPON, GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN}
    };

    /// <summary>
    /// Current forced step as an int. -1 means it has not been loaded from the profile yet.
    /// </summary>
    private static int m_nForceStep = -1;
    /// <summary>
    /// Completion bits for function steps 0 to 31: bit n is set once step n is done. -1 means not
    /// yet loaded.
    /// </summary>
    private static int m_nFuncData1 = -1;
    /// <summary>
    /// Completion bits for function steps 32 to 63, with step n stored at bit n-32.
    /// </summary>
    private static int m_nFuncData2 = -1;
    /// <summary>
    /// Completion bits for function steps 64 to 95, with step n stored at bit n-64.
    /// </summary>
    private static int m_nFuncData3 = -1;

    /// <summary>
    /// Reads and writes the static step, so every caller sees the same progress.
    /// </summary>
    public int ForStep { set { m_nForceStep = value; } get { return m_nForceStep; } }

    /// <summary>
    /// Input permissions that start as true. The forced item and turret guides clear some of them.
    /// They are set back to true when a hard-input function step completes and by
    /// CloseCurForceGuide.
    /// </summary>
    public bool m_canScreenMov = true;
    public bool m_canDropUse = true;
    public bool m_canTurretUse = true;
    public bool m_CanFire = true;
    public bool m_CanJoyStick = true;

    /// <summary>
    /// Read-only views of the flags above.
    /// </summary>
    public bool CanJokStick { get { return m_CanJoyStick; } }
    public bool CanFire { get { return m_CanFire; } }
    public bool CanScreenMov { get { return m_canScreenMov; } }//是否可以移动屏幕
    public bool CanDropUse { get { return m_canDropUse; } }// 是否可以使用道具
    public bool CanTurretUse { get { return m_canTurretUse; } }//在引导中，手动使用机枪
    #endregion 强制引导

    #region unity调用相关
    /// <summary>
    /// The last component to wake becomes Instance. Before any Awake runs, Instance is null.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
    }

    void Update()
    {
        // Nothing can be loaded without a profile, so the cached values wait until one exists.
        if (GameApp.Instance.Profile == null) return;

        // A different logged-in user resets all cached progress (the steps to -1, the child step
        // to 0), so the next block reloads it from the new profile.
        if (m_nUserId != GameApp.Instance.Profile.ID)
        {
            m_nUserId = GameApp.Instance.Profile.ID;
            m_nForceStep = -1;
            m_nFuncData1 = -1;
            m_nFuncData2 = -1;
            m_nFuncData3 = -1;
            m_nForceChildStep = 0;
        }
        // Each value is loaded only while its cache is -1, so steps advanced during the session
        // are not overwritten by the profile every frame. A negative profile value leaves the
        // cache unset, and it is checked again on the next frame.
        if (m_nForceStep == -1 && GameApp.Instance.Profile.ForceGuideStep >= 0)
        {
            m_nForceStep = GameApp.Instance.Profile.ForceGuideStep;
        }
        if (m_nFuncData1 == -1 && GameApp.Instance.Profile.FuncGuideData1 >= 0)
        {
            m_nFuncData1 = GameApp.Instance.Profile.FuncGuideData1;
        }
        if (m_nFuncData2 == -1 && GameApp.Instance.Profile.FuncGuideData2 >= 0)
        {
            m_nFuncData2 = GameApp.Instance.Profile.FuncGuideData2;
        }
        if (m_nFuncData3 == -1 && GameApp.Instance.Profile.FuncGuideData3 >= 0)
        {
            m_nFuncData3 = GameApp.Instance.Profile.FuncGuideData3;
        }
    }
    #endregion unity调用相关

    //----------------------------------------------------------------------
    private static GuideComm mInstance;
    /// <summary>
    /// Static accessor to the component registered in Awake.
    /// </summary>
    public static GuideComm Instance { get { return mInstance; } }
    //----------------------------------------------------------------------
    //----------------------------------------------------------------------
    #region 功能引导

    //---------------------------------------------------------------------

    //倒计时显示
    IEnumerator FuncGuideProcess(FuncGuideGroup curFuncGroup)
    {
        // Soft-guide display. When both times are positive, it waits startShowTime, shows the tip,
        // waits continueTime, and then completes the first DOCKn_BATTLE_IN step that IsFuncStep
        // still reports as current. Otherwise the tip is shown at once and nothing here completes
        // the step. FuncStepDone starts this coroutine by name, so the method name must stay as it
        // is.
        if (curFuncGroup != null)
        {
            // If either time is zero, the timed path and its auto-completion are skipped.
            if (curFuncGroup.startShowTime > 0 && curFuncGroup.continueTime > 0)  //开启的倒计时
            {
                yield return new WaitForSeconds(curFuncGroup.startShowTime);
                if (curFuncGroup.TipItem != null)
                {
                    curFuncGroup.TipItem.SetActive(true);
                }

                yield return new WaitForSeconds(curFuncGroup.continueTime);

                // Checked in order DOCK1 to DOCK6, and at most one step is completed. If none is
                // current, nothing advances and the tip stays visible.
                if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK1_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK1_BATTLE_IN);
                }
                else if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK2_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK2_BATTLE_IN);
                }
                else if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK3_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK3_BATTLE_IN);
                }
                else if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK4_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK4_BATTLE_IN);
                }
                else if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK5_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK5_BATTLE_IN);
                }
                else if (Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK6_BATTLE_IN))
                {
                    Instance.FuncStepNext(GUIDE_FUNC_STEP.DOCK6_BATTLE_IN);
                }
            }
            else 
            {
                if (curFuncGroup.TipItem != null)
                {
                    curFuncGroup.TipItem.SetActive(true);
                }
            }
        }

        yield return null;
    }

    //下一步引导
    public void FuncStepNext(GUIDE_FUNC_STEP eFuncStep)
    {
        // Marks a function step as done. For hard-input groups it first restores input, unpauses
        // and hides the mask. Then it hides the tip, sets the step's bit and reports it. An index
        // past the configured list returns at once: no bit is set and nothing is sent.
        int nIndex = (int)eFuncStep;
        if (nIndex >= m_LstFuncGuide.Count) return;

        FuncGuideGroup curFuncGroup = m_LstFuncGuide[nIndex];

        if (curFuncGroup.bHardInput)
        {
            // m_canDropUse is not restored here. On the item path, ForceGuideUseItem has already
            // set it back to true.
            m_canScreenMov = true;
            m_canTurretUse = true;
            m_CanJoyStick = true;
            m_CanFire = true;

            // The pause is lifted only when a level exists and is paused.
            if (Level.Instance != null && Level.Instance.PAUSE)
            {
                Level.Instance.Pause(false);
            }

            UIMask.Instance.Clear();
            UIMask.Instance.gameObject.SetActive(false);
        }

        if (curFuncGroup != null && curFuncGroup.TipItem != null)
        {
            curFuncGroup.TipItem.SetActive(false);
        }

        //--------------------------
        int nType = -1;
        int nStep = -1;
        // Chooses the integer and the bit. For example, index 40 sets bit 8 of m_nFuncData2 and
        // sends type 2, step 8. Indexes above 95 set no bit and send nothing.
        if (0 <= nIndex && nIndex <= 31)
        {
            m_nFuncData1 |= (1 << nIndex);
            nType = 1; nStep = nIndex;
        }
        else if (32 <= nIndex && nIndex <= 63)
        {
            m_nFuncData2 |= (1 << (nIndex - 32));
            nType = 2; nStep = nIndex - 32;
        }
        else if (64 <= nIndex && nIndex <= 95)
        {
            m_nFuncData3 |= (1 << (nIndex - 64));
            nType = 3; nStep = nIndex - 64;
        }
        if (nType >= 0)
        {
            MsgRoleInfo msgRoleInfo = new MsgRoleInfo();
            msgRoleInfo.SendGuideCommon(nType, nStep);
        }
    }

    //无论如何都要强制引导
    public void FuncForceStep(FuncGuideGroup funcForceInfo,GUIDE_FUNC_STEP eFuncStep)
    {
        // Entry point for hard-input function groups. A group with itemId 0 always starts the
        // delayed guide. A group with an item starts it only on the shield, yuan, laser or gun
        // select steps, and only when the item's slot is found; finding it also moves TipItem onto
        // that slot. In all other cases nothing is shown.
        if (UIMask.Instance != null && funcForceInfo != null)
        {
            bool bUseStartProcess = funcForceInfo.itemId == 0;

            if (funcForceInfo.itemId > 0)
            {
                if ((IsFuncStep(GUIDE_FUNC_STEP.DOCK2_CLICK_IN_SEL_DUN) || IsFuncStep(GUIDE_FUNC_STEP.DOCK4_CLICK_IN_SEL_YUAN)) && GetToolItemPosition(funcForceInfo))
                {
                    // Item use is blocked during the delay. ForceGuideUseItem turns it back on
                    // once the rest of the input has been frozen.
                    m_canDropUse = false;
                    bUseStartProcess = true;
                }
            }

            if (funcForceInfo.itemId > 0 && !bUseStartProcess)
            {
                if ((IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER) || IsFuncStep(GUIDE_FUNC_STEP.DOCK3_CLICK_IN_SEL_GUN)))
                {
                    if (GetTurretItemPosition(funcForceInfo))
                    {
                        // Turret use is blocked during the delay. ForceGuideUseTurret enables it
                        // again when the guide appears.
                        m_canTurretUse = false;
                        bUseStartProcess = true;
                    }
                }
            }

            if (bUseStartProcess)
            {
                // Started by name, so the string must match the coroutine's method name.
                StartCoroutine("DelayFuncForceGuide", funcForceInfo);
            }
        }
    }

    /// <summary>
    /// After delayShowTime, rechecks which select step is still current and calls ForceGuideUseItem
    /// or ForceGuideUseTurret for it. If the item is no longer found, those calls complete the
    /// step; IsFuncStep then returns false, and the mask is not shown. Groups with itemId 0 are
    /// shown directly. A group with an item on any other step shows nothing.
    /// </summary>
    IEnumerator DelayFuncForceGuide(FuncGuideGroup funcForceInfo)
    {
        if (funcForceInfo != null)
        {
            yield return new WaitForSeconds(funcForceInfo.delayShowTime);

            bool bShow = funcForceInfo.itemId == 0;
            if (funcForceInfo.itemId > 0 && (IsFuncStep(GUIDE_FUNC_STEP.DOCK2_CLICK_IN_SEL_DUN) || IsFuncStep(GUIDE_FUNC_STEP.DOCK4_CLICK_IN_SEL_YUAN)))
            {
                if (IsFuncStep(GUIDE_FUNC_STEP.DOCK2_CLICK_IN_SEL_DUN))
                {
                    ForceGuideUseItem(funcForceInfo, GUIDE_FUNC_STEP.DOCK2_CLICK_IN_SEL_DUN);
                    bShow = IsFuncStep(GUIDE_FUNC_STEP.DOCK2_CLICK_IN_SEL_DUN);
                }
                else
                {
                    ForceGuideUseItem(funcForceInfo, GUIDE_FUNC_STEP.DOCK4_CLICK_IN_SEL_YUAN);
                    bShow = IsFuncStep(GUIDE_FUNC_STEP.DOCK4_CLICK_IN_SEL_YUAN);
                }
            }
            else if (funcForceInfo.itemId > 0)
            {
                if ((IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER) || IsFuncStep(GUIDE_FUNC_STEP.DOCK3_CLICK_IN_SEL_GUN)))
                {
                    if (IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER))
                    {
                        ForceGuideUseTurret(funcForceInfo, GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER);
                        bShow = IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER);
                    }
                    else
                    {
                        ForceGuideUseTurret(funcForceInfo, GUIDE_FUNC_STEP.DOCK3_CLICK_IN_SEL_GUN);
                        bShow = IsFuncStep(GUIDE_FUNC_STEP.DOCK3_CLICK_IN_SEL_GUN);
                    }
                }
            }
            // Runs only while the guided step is still current, so the mask does not come up for
            // a step that was just completed.
            if (bShow) FuncForceGuideStart(funcForceInfo);
        }
        yield return null;
    }

    //功能强制，一直强制引导
    public void FuncForceGuideStart(FuncGuideGroup forceGuide)
    {
        // Shows the mask and hands the tip and the panel to SetObjectLayer. Only the group is
        // null-checked here, so UIMask.Instance is expected to exist.
        if (forceGuide == null) return;
        UIMask.Instance.gameObject.SetActive(true);
        if (forceGuide.TipItem != null)
        {
            UIMask.Instance.SetObjectLayer(forceGuide.TipItem);
        }

        if (forceGuide.pnlLayerModify != null)
        {
            UIMask.Instance.SetObjectLayer(forceGuide.pnlLayerModify);
        }
    }

    /// <summary>
    /// Starts a function step's display. Hard-input groups go through FuncForceStep and its delay,
    /// and the others go through the timed FuncGuideProcess. A step past the list or with a null
    /// group does nothing.
    /// </summary>
    public void FuncStepDone(GUIDE_FUNC_STEP eFuncStep)
    {
        int nIndex = (int)eFuncStep;
        if (nIndex < m_LstFuncGuide.Count)
        {
            FuncGuideGroup curFuncGroup = m_LstFuncGuide[nIndex];
            if (curFuncGroup != null)
            {
                if (curFuncGroup.bHardInput)  //是否硬输入
                {
                    FuncForceStep(curFuncGroup, eFuncStep);        
                }
                else
                {
                    StartCoroutine("FuncGuideProcess", curFuncGroup);
                }
            }
        }
    }

    //本次是否为功能引导
    public bool IsFuncStep(GUIDE_FUNC_STEP eFuncStep)
    {
        // True when the step is current: its group exists, its battle (when battleId > 0) is the
        // profile's current level, and its bit is still clear. A matching battle falls through to
        // the bit test below.
        int nIndex = (int)eFuncStep;
        if (nIndex < m_LstFuncGuide.Count)
        {
            FuncGuideGroup curFuncGroup = m_LstFuncGuide[nIndex];
            if (curFuncGroup == null)
            {
                return false;
            }
            else
            {
                if (curFuncGroup.battleId > 0)
                {
                    // Reads the profile without a null check, so a profile must be loaded.
                    int nBattleId = GameApp.Instance.Profile.currentLevelId;
                    if (curFuncGroup.battleId != nBattleId)
                    {
                        return false; 
                    }
                }
                else
                {
                    // Steps from DOCK1_CLICK_IN_SEL_LASER to DOCK4_CLICK_IN_SEL_YUAN that have no
                    // battle id form an ordered chain, decided here without reaching the bit test
                    // below. BUY_WEAPON must be passed, UPGRADE_WEAPON must not be the current
                    // forced step, every earlier step in the chain must be done, and this step
                    // must not be. For example, the third step in the chain needs the first two
                    // bits set and its own bit clear.
                    if ((int)GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER <= (int)eFuncStep && (int)eFuncStep <= (int)GUIDE_FUNC_STEP.DOCK4_CLICK_IN_SEL_YUAN) 
                    {
                        //先是强引导过来的
                        if (IsForceStepPass(GUIDE_FORCE_STEP.BUY_WEAPON) == false)
                        {
                            return false;
                        }


                        //先是升级强引导
                        if (IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON))
                        {
                            return false;
                        }

                        //个数
                        bool bFalse = true;
                        int nEndStep = (int)eFuncStep;
                        for (int nStepIndex = (int)GUIDE_FUNC_STEP.DOCK1_CLICK_IN_SEL_LASER; nStepIndex < nEndStep; nStepIndex++)
                        {
                            if (IsFuncStepPass(nStepIndex) == false)
                            {
                                bFalse = false;
                            }
                        }

                        if (IsFuncStepPass(nEndStep) == true)
                        {
                            bFalse = false;
                        }
    
                        return bFalse;
                    }
                }

                //-----------------------------------
                if (0 <= nIndex && nIndex <= 31)
                {
                    return (m_nFuncData1 >> nIndex & 1) == 0;
                }
                else if (32 <= nIndex && nIndex <= 63)
                {
                    return (m_nFuncData2 >> (nIndex - 32) & 1) == 0;
                }
                else if (64 <= nIndex && nIndex <= 95)
                {
                    return (m_nFuncData3 >> (nIndex - 64) & 1) == 0;
                }
            }
        }
        return false;
    }

    //在界面模块中使用功能性引导中
    public void FuncStepInShow(GUIDE_FUNC_STEP eMain, int nStep)
    {
        // eMain is not used; only the sub-step number is kept.
        m_funcStep = nStep;
    }

    /// <summary>
    /// Sub-step set by FuncStepInShow or the FuncStep property. Nothing in this class reads it.
    /// </summary>
    public int m_funcStep;

    public int FuncStep { get{ return m_funcStep; } set{ m_funcStep = value; } }

    #endregion 功能引导

    //----------------------------------------------------------------------
    #region 强制引导

    //关掉当前等待显示的强制引导提示
    public void CloseMask()
    {
        // Hides the mask and every tip of the current forced group, each child's tip included.
        // Progress, pause and input flags are left as they are.
        UIMask.Instance.Clear();
        UIMask.Instance.gameObject.SetActive(false);
        if (m_curGuideGroup != null)
        {
            if (m_curGuideGroup.lstChild != null)
            {
                for (int nIndex = 0; nIndex < m_curGuideGroup.lstChild.Count; nIndex++)
                {
                    ForceGuideChildGroup childInfo = m_curGuideGroup.lstChild[nIndex];
                    if (childInfo != null && childInfo.TipItem != null)
                    {
                        childInfo.TipItem.SetActive(false);
                    }
                }
            }

            if (m_curGuideGroup.TipItem != null)
            {
                m_curGuideGroup.TipItem.SetActive(false);
            }

            if (m_curGuideGroup.TipItem1 != null)
            {
                m_curGuideGroup.TipItem1.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Ends the current forced step and moves to the next. It does nothing once the guide has
    /// ended. Otherwise it hides the tips, restores every input flag, unpauses, adds one to the
    /// step and reports it as type 0. For example, at step 4 it reports 5.
    /// </summary>
    public void CloseCurForceGuide()
    {
        if (IsForceStepEnd()) return;

        CloseMask();

        m_canScreenMov = true;
        m_canDropUse = true;
        m_canTurretUse = true;
        m_CanFire = true;
        m_CanJoyStick = true;
        m_canScreenMov = true;
        m_canTurretUse = true;
        m_CanJoyStick = true;
        m_CanFire = true;

        if (Level.Instance != null && Level.Instance.PAUSE)
        {
            Level.Instance.Pause(false);
        }
        // The step is raised before it is sent, so the reported value is the new step.
        ForStep += 1;
        m_curGuideGroup = null;
        m_nForceChildStep = 0;
        MsgRoleInfo msgRoleInfo = new MsgRoleInfo();
        msgRoleInfo.SendGuideCommon(0, ForStep);
    }

    //是否强制更本已经结束
    public bool IsForceStepEnd()
    {
        // The guide counts as ended on reaching End. IsForceGuideOver uses the lower bound
        // UPGRADE_WEAPON instead.
        return ForStep >= (int)GUIDE_FORCE_STEP.End;
    }

    //已经通过了强制引导
    public bool IsForceStepPass(GUIDE_FORCE_STEP eStep)
    {
        // The test is strictly greater than, so the step being shown now does not count as passed.
        return ForStep > (int)eStep;
    }

    /// <summary>
    /// Shows forced step eForceStep with child nStep, counted from 1: nStep 1 shows lstChild[0].
    /// The mask is closed first, even when the request is rejected. A step below the current one is
    /// ignored, which keeps progress from moving back. Only hard-input groups with children show
    /// anything.
    /// </summary>
    public void ForceStep(GUIDE_FORCE_STEP eForceStep, int nStep)
    {
        CloseMask();

        bool bStepEnable = (int)eForceStep >= ForStep;
        if (bStepEnable == false) return;

        ForStep = (int)eForceStep;
        m_curGuideGroup = GetForceGuideGroup(eForceStep);
        if (UIMask.Instance != null && m_curGuideGroup != null && m_curGuideGroup.bHardInput)
        {
            if (m_curGuideGroup.lstChild != null && m_curGuideGroup.lstChild.Count > 0)
            {
                // The child number is stored before display, because ForceChildGuideProcess reads
                // it. A number above the child count still sets the step but shows nothing.
                if (nStep <= m_curGuideGroup.lstChild.Count)
                {
                    m_nForceChildStep = nStep;

                    ForceGuideChildGroup childInfo = m_curGuideGroup.lstChild[nStep - 1];
                    if (childInfo == null) return;
                    // A positive delay shows the child later through DelayForceChildGuide, which
                    // is started by name.
                    if (childInfo.delayShowTime > 0)
                    {
                        StartCoroutine("DelayForceChildGuide",childInfo);
                    }
                    else
                    {
                        ForceChildGuideProcess(childInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits the child's delay and then shows it. The current step is not rechecked after the wait.
    /// </summary>
    IEnumerator DelayForceChildGuide(ForceGuideChildGroup childInfo)
    {
        if (childInfo != null)
        {
            yield return new WaitForSeconds(childInfo.delayShowTime);
            ForceChildGuideProcess(childInfo);
        }
        yield return null;
    }

    /// <summary>
    /// Descendant found by the position lookups. When it is set, ForceChildGuideStart passes it to
    /// the mask instead of pnlLayerModify.
    /// </summary>
    GameObject m_pnlUpdateGuide = null;
    public void ForceChildGuideProcess(ForceGuideChildGroup childInfo)
    {
        // Cleared first so that an object found for an earlier child is not reused.
        m_pnlUpdateGuide = null;
        // On UPGRADE_TURRENT, child 5 finds the turret in the warehouse, and children 6 and 8 find
        // the upgrade entries named "0" and "1". UPGRADE_WEAPON does the same with children 5, 6
        // and 9. Other steps and children show only the child's own objects.
        if (ForStep == (int)GUIDE_FORCE_STEP.UPGRADE_TURRENT)  //升炮引导
        {
            if (m_nForceChildStep == 5)  //背包里查找
            {
                GetWareHouseTurretItemPosition(childInfo);
            }
            else if (m_nForceChildStep == 6)
            {
                GetUpGradeTurretItemPosition(childInfo,0);
            }
            else if (m_nForceChildStep == 8)
            {
                GetUpGradeTurretItemPosition(childInfo, 1);
            }
        }
        else if (ForStep == (int)GUIDE_FORCE_STEP.UPGRADE_WEAPON)  // 升级武器引导
        {
            if (m_nForceChildStep == 5)  //背包里查找
            {
                GetWareHouseWeaponItemPosition(childInfo);
            }
            else if (m_nForceChildStep == 6)
            {
                GetUpGradeWeaponItemPostion(childInfo, 0);
            }
            else if (m_nForceChildStep == 9)
            {
                GetUpGradeWeaponItemPostion(childInfo, 1);
            }
        }

        ForceChildGuideStart(childInfo);
    }

/// <summary>
/// Child number of the current forced step, counted from 1 as passed to ForceStep. It is reset to 0
/// after any advance or user change.
/// </summary>
private static int m_nForceChildStep = 0;

    public int ForceChildStep { get{ return m_nForceChildStep; } }

    /// <summary>
    /// If the guided item is no longer in use, eFuncStep is completed at once. Otherwise the tip is
    /// already placed: the method calls BackToFPSView when IsInFPSView reports true, and calls
    /// OnBtnResume when IsBuyInGame is set. It then freezes screen moves, joystick and fire, allows
    /// item use, and pauses the level. The found path needs Level.Instance.
    /// </summary>
    public void ForceGuideUseItem(FuncGuideGroup groupInfo,GUIDE_FUNC_STEP eFuncStep)
    {
        if (GetToolItemPosition(groupInfo) == false)
        {
            FuncStepNext(eFuncStep);
        }
        else
        {
            if (Level.Instance != null && Level.Instance.Player != null 
            && Level.Instance.Player.m_layerTacticsView.IsInFPSView() == true)
            {
                Level.Instance.Player.m_layerTacticsView.BackToFPSView();
            }

            if (GameApp.Instance.Profile.IsBuyInGame && Level.Instance.Player != null 
                && Level.Instance.Player.MenuLayerEx != null)
            {
                Level.Instance.Player.MenuLayerEx.OnBtnResume();
            }

            m_canScreenMov = false;
            m_CanJoyStick = false;
            m_CanFire = false;
            m_canDropUse = true;
            Level.Instance.Pause(true);
        }
    }

    /// <summary>
    /// Same flow as ForceGuideUseItem, but for a selected turret slot. It leaves turret use enabled
    /// instead of item use.
    /// </summary>
    public void ForceGuideUseTurret(FuncGuideGroup groupInfo, GUIDE_FUNC_STEP eFuncStep)
    {
        if (GetTurretItemPosition(groupInfo) == false)
        {
            FuncStepNext(eFuncStep);
        }
        else
        {
            if (Level.Instance != null && Level.Instance.Player != null
            && Level.Instance.Player.m_layerTacticsView.IsInFPSView() == true)
            {
                Level.Instance.Player.m_layerTacticsView.BackToFPSView();
            }

            if (GameApp.Instance.Profile.IsBuyInGame && Level.Instance.Player != null
                && Level.Instance.Player.MenuLayerEx != null)
            {
                Level.Instance.Player.MenuLayerEx.OnBtnResume();
            }

            m_canScreenMov = false;
            m_CanJoyStick = false;
            m_CanFire = false;
            m_canTurretUse = true;
            Level.Instance.Pause(true);
        }
    }


    /// <summary>
    /// Shows the mask, then hands the child's tip and either m_pnlUpdateGuide or the child's
    /// pnlLayerModify to SetObjectLayer.
    /// </summary>
    public void ForceChildGuideStart(ForceGuideChildGroup groupObj)
    {
        if (groupObj != null)
        {
            UIMask.Instance.gameObject.SetActive(true);
        }

        if (groupObj.TipItem != null)
        {
            UIMask.Instance.SetObjectLayer(groupObj.TipItem);
        }

        if (m_pnlUpdateGuide != null) 
        {
            m_pnlUpdateGuide.AddComponent<UIPanel>();
            UIMask.Instance.SetObjectLayer(m_pnlUpdateGuide);
        }
        else if (groupObj.pnlLayerModify != null)
        {
            UIMask.Instance.SetObjectLayer(groupObj.pnlLayerModify);
        }

    }


    /// <summary>
    /// Finds itemId among GameApp.Instance.UsingProps and moves TipItem onto the pnlLayerModify
    /// descendant named with the slot index; inactive objects and the panel itself are searched
    /// too. For example, props [A, null, B] with B's TypeID give index 1 and child "1". Returns
    /// true when the item is found, even if no child has that name. Returns false when the tip,
    /// panel or item id is missing.
    /// </summary>
    public bool GetToolItemPosition(FuncGuideGroup guideGroup) 
    {
        int nFindIndex = -1;
        if (guideGroup.TipItem != null && guideGroup.pnlLayerModify != null && guideGroup.itemId != 0)
        {
            if (GameApp.Instance.UsingProps != null)
            {
                bool bFound = false;
                foreach (var prop in GameApp.Instance.UsingProps)
                { 
                    if (prop != null)
                    {
                        // Counts only non-null props, so the index is the slot position among used
                        // props. If no prop matches, the index is reset and counts as not found.
                        // Panel children must be named "0", "1", ... by slot.
                        nFindIndex++;
                        if (prop.TypeID == guideGroup.itemId)
                        {
                            bFound = true;
                            break;
                        }
                    }
                }
                if (!bFound) nFindIndex = -1;
            }

            if (nFindIndex >= 0)
            {
                Transform[] childsField = guideGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
                for (int nIndex = 0; nIndex < childsField.Length; nIndex++)
                {
                    if (childsField[nIndex] != null)
                    {
                        GameObject objChild = childsField[nIndex].gameObject;
                        if (objChild.name == nFindIndex.ToString())
                        {
                            guideGroup.TipItem.transform.position = objChild.transform.position;
                            break;
                        }
                    }
                }
            }
        }

        return (nFindIndex >= 0);
    }

    /// <summary>
    /// Scans turret select slots 0 to ICON_MAX-1 from the profile. The first slot holding itemId
    /// gives the index, and the tip moves onto the panel child with that name.
    /// </summary>
    public bool GetTurretItemPosition(FuncGuideGroup guideGroup)
    {
        int nFindIndex = -1;
        if (guideGroup.TipItem != null && guideGroup.pnlLayerModify != null && guideGroup.itemId != 0)
        {
            for (int nIndex = 0; nIndex < (int)EQUIPMENT_BAR.ICON_MAX; nIndex++)
            {
                int nItemID = GameApp.Instance.Profile.GetTurretSelect(nIndex);
                if (nItemID == guideGroup.itemId)
                {
                    nFindIndex = nIndex;
                    break;
                }
            }

            if (nFindIndex >= 0)
            {
                Transform[] childsField = guideGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
                for (int nIndex = 0; nIndex < childsField.Length; nIndex++)
                {
                    if (childsField[nIndex] != null)
                    {
                        GameObject objChild = childsField[nIndex].gameObject;
                        if (objChild.name == nFindIndex.ToString())
                        {
                            guideGroup.TipItem.transform.position = objChild.transform.position;
                            break;
                        }
                    }
                }
            }
        }

        return (nFindIndex >= 0);
    }

    //--------------------------------
    public bool GetWareHouseTurretItemPosition(ForceGuideChildGroup childGroup)
    {
        // Finds itemId in the profile's turret items, copied to an array, moves the tip onto the
        // panel child named with that index, and keeps that child in m_pnlUpdateGuide. Null
        // entries are skipped but still counted, so [null, X] gives index 1. Returns false when
        // the profile or its lists are missing.
        if (GameApp.Instance.Profile == null) return false;
        if (GameApp.Instance.Profile.Items == null) return false;
        if (GameApp.Instance.Profile.Items.TurretItems == null) return false;

        IEnumerable<ItemBase> turretItemList = GameApp.Instance.Profile.Items.TurretItems;
        var turretItems = turretItemList.ToArray<ItemBase>();

        int nFindIndex = -1;
        if (childGroup.TipItem != null && childGroup.pnlLayerModify != null && childGroup.itemId != 0)
        {
            for (int nIndex = 0; nIndex < turretItems.Length; nIndex++)
            {
                if(turretItems[nIndex] == null) continue;

                if (turretItems[nIndex].TypeID == childGroup.itemId)
                {
                    nFindIndex = nIndex;
                    break;
                }
            }

            if (nFindIndex >= 0)
            {
                Transform[] childsField = childGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
                for (int nCount = 0; nCount < childsField.Length; nCount++)
                {
                    if (childsField[nCount] != null)
                    {
                        GameObject objChild = childsField[nCount].gameObject;
                        if (objChild.name == nFindIndex.ToString())
                        {
                            childGroup.TipItem.transform.position = objChild.transform.position;
                            m_pnlUpdateGuide = objChild;
                            break;
                        }
                    }
                }
            }
        }

        return (nFindIndex >= 0);
    }

    /// <summary>
    /// Moves the tip onto the panel child named after nProperty ("0" or "1" from
    /// ForceChildGuideProcess) and records that child in m_pnlUpdateGuide. Negative values do
    /// nothing.
    /// </summary>
    public void  GetUpGradeTurretItemPosition(ForceGuideChildGroup childGroup, int nProperty)
    {
        if(nProperty < 0) return;
        Transform[] childsField = childGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
        for (int nCount = 0; nCount < childsField.Length; nCount++)
        {
            if (childsField[nCount] != null)
            {
                GameObject objChild = childsField[nCount].gameObject;
                if (objChild.name == nProperty.ToString())
                {
                    childGroup.TipItem.transform.position = objChild.transform.position;
                    m_pnlUpdateGuide = objChild;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same search as the warehouse turret lookup, run over the profile's weapon items. The
    /// null-counting index rule applies in the same way.
    /// </summary>
    public bool GetWareHouseWeaponItemPosition(ForceGuideChildGroup childGroup) 
    {
        if (GameApp.Instance.Profile == null) return false;
        if (GameApp.Instance.Profile.Items == null) return false;
        if (GameApp.Instance.Profile.Items.WeaponItems == null) return false;

        IEnumerable<ItemBase> weaponItemList = GameApp.Instance.Profile.Items.WeaponItems;
        var weaponItems = weaponItemList.ToArray<ItemBase>();

        int nFindIndex = -1;
        if (childGroup.TipItem != null && childGroup.pnlLayerModify != null && childGroup.itemId != 0)
        {
            for (int nIndex = 0; nIndex < weaponItems.Length; nIndex++)
            {
                if(weaponItems[nIndex] == null) continue;

                if (weaponItems[nIndex].TypeID == childGroup.itemId)
                {
                    nFindIndex = nIndex;
                    break;
                }
            }

            if (nFindIndex >= 0)
            {
                Transform[] childsField = childGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
                for (int nCount = 0; nCount < childsField.Length; nCount++)
                {
                    if (childsField[nCount] != null)
                    {
                        GameObject objChild = childsField[nCount].gameObject;
                        if (objChild.name == nFindIndex.ToString())
                        {
                            childGroup.TipItem.transform.position = objChild.transform.position;
                            m_pnlUpdateGuide = objChild;
                            break;
                        }
                    }
                }
            }
        }

        return (nFindIndex >= 0);
    }

    /// <summary>
    /// Weapon counterpart of GetUpGradeTurretItemPosition: it finds the child named after nProperty
    /// and records it in m_pnlUpdateGuide.
    /// </summary>
    public void GetUpGradeWeaponItemPostion(ForceGuideChildGroup childGroup, int nProperty)
    {
        if (nProperty < 0) return;
        Transform[] childsField = childGroup.pnlLayerModify.gameObject.GetComponentsInChildren<Transform>(true);
        for (int nCount = 0; nCount < childsField.Length; nCount++)
        {
            if (childsField[nCount] != null)
            {
                GameObject objChild = childsField[nCount].gameObject;
                if (objChild.name == nProperty.ToString())
                {
                    childGroup.TipItem.transform.position = objChild.transform.position;
                    m_pnlUpdateGuide = objChild;
                    break;
                }
            }
        }
    }

    //-------------------------------------------------------------
    //下一步强制引导
    public void ForceStepNext(GUIDE_FORCE_STEP eForceStep)
    {
        //更换武器和炮的
        if (ForStep == (int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN)
        {
            // Advances the forced step. At UPGRADE_WEAPON_BEGIN, this branch advances and reports
            // without a group lookup or any UI change. Other steps continue below.
            if ((int)eForceStep == ForStep)
            {
                ForStep += 1;
            }
            else if ((int)eForceStep > ForStep)
            {
                ForStep = (int)eForceStep;
            }

            m_curGuideGroup = null;
            m_nForceChildStep = 0;
            MsgRoleInfo msgBeginInfo = new MsgRoleInfo();
            msgBeginInfo.SendGuideCommon(0, ForStep);
            return;
        }

        // Any other step needs a configured group. With none, the step does not advance and
        // nothing is sent.
        ForceGuideGroup forceInfo = GetForceGuideGroup(eForceStep);
        if (forceInfo == null)
        {
            return;
        }

        // Hard-input groups hide the mask and every tip before moving on. Input flags and pause
        // are not restored here.
        if (forceInfo.bHardInput)
        {
            if(UIMask.Instance != null)
            {
                UIMask.Instance.Clear();
                UIMask.Instance.gameObject.SetActive(false);

                 if (forceInfo.lstChild != null && forceInfo.lstChild.Count >0)
                 {
                     for (int nIndex = 0; nIndex < forceInfo.lstChild.Count; nIndex++)
                     {
                         ForceGuideChildGroup childInfo = forceInfo.lstChild[nIndex];
                         if (childInfo != null && childInfo.TipItem != null)
                         {
                             childInfo.TipItem.SetActive(false);
                         }
                     }
                 }

                 if (forceInfo.TipItem != null)
                 {
                     forceInfo.TipItem.SetActive(false);
                 }

                 if (forceInfo.TipItem1 != null)
                 {
                     forceInfo.TipItem1.SetActive(false);
                 }
            }
        }

        // Completing the current step adds one. Naming a later step jumps to it, so that step
        // becomes current rather than passed. An earlier step leaves progress unchanged, but the
        // current value is still sent. For example, at 3: passing 3 gives 4, passing 5 gives 5,
        // and passing 2 stays at 3.
        if ((int)eForceStep == ForStep)
        {
            ForStep += 1;
        }
        else if ((int)eForceStep > ForStep)
        {
            ForStep = (int)eForceStep;
        }

        m_curGuideGroup = null;
        m_nForceChildStep = 0;
        MsgRoleInfo msgRoleInfo = new MsgRoleInfo();
        msgRoleInfo.SendGuideCommon(0, ForStep);
    }

    //当前的强制引导信息， StepId 是逻辑步骤，不是当前值指向的引导步骤（最前面的当前引导步骤ID值）
    public ForceGuideGroup CurGuideGroup
    {
        get
        {
            // Loaded for the current step on the first read after an advance. ForceStep sets it
            // directly.
            if (m_curGuideGroup == null)
            {
                m_curGuideGroup = GetForceGuideGroup((GUIDE_FORCE_STEP)ForStep);
            }
            return m_curGuideGroup;
        }
    }

    public int GuideItemId(GUIDE_FORCE_STEP eForceStep, int nChildId = -1)
    {
        // Returns the item id configured for a forced step's group, or for child nChildId when one
        // is given. Returns 0 when the step has no group or the child is out of range or null.
        int nIndex = (int)eForceStep;
        ForceGuideGroup curForceGroup = GetForceGuideGroup(eForceStep);
        if (curForceGroup != null)
        {
            if (nChildId == -1)
            {
                return curForceGroup.itemId;
            }
            else
            {
                // nChildId is used 0-based here and must be below Count. lstChild
                // must not be null when a child id is given.
                if (0 < curForceGroup.lstChild.Count && curForceGroup.lstChild.Count > nChildId)
                {
                    ForceGuideChildGroup childInfo = curForceGroup.lstChild[nChildId];
                    if (childInfo != null) return childInfo.itemId;
                }
            }
        }
        return 0;
    }

    //是否为当前进度
    public bool IsForceStep(GUIDE_FORCE_STEP eForceStep)
    {
        // UPGRADE_WEAPON_BEGIN is compared by number alone. Other steps need a configured group.
        // When that group's battleId is positive and a profile exists, the current level must also
        // match. A step with no group is never current, even if ForStep equals it.
        if (eForceStep == GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN)
        {
            return ForStep == (int)eForceStep; //不用任何判断
        }

        ForceGuideGroup curForceGroup = GetForceGuideGroup(eForceStep);
        if (curForceGroup != null)
        {
            if (curForceGroup.battleId > 0 && GameApp.Instance.Profile != null)
            {
                return  GameApp.Instance.Profile.currentLevelId == curForceGroup.battleId
                    && ForStep == (int)eForceStep;
            }
            else
            {
                return  ForStep == (int)eForceStep;
            }
        }

        return false;
    }

    //是否为当前进度
    public bool IsForceStep(GUIDE_FORCE_STEP eForceStep,int nStep)
    {
        // Also requires the child number stored by ForceStep to equal nStep.
        if (nStep != m_nForceChildStep) return false;

        return IsForceStep(eForceStep);
    }

    //通过功能性引导
    public bool IsFuncStepPass(int nStep)
    {
        // Bit test for a finished function step. For example, step 70 reads bit 6 of m_nFuncData3.
        // Steps outside 0 to 95 return false.
        if (0 <= nStep && nStep <= 31)
        {
            return (m_nFuncData1 >> nStep & 1) == 1;
        }
        else if (32 <= nStep && nStep <= 63)
        {
            return (m_nFuncData2 >> (nStep - 32) & 1) == 1;
        }
        else if (64 <= nStep && nStep <= 95)
        {
            return (m_nFuncData3 >> (nStep - 64) & 1) == 1;
        }

        return false;
    }

    //找引导信息,该逻辑步骤，在最前面的进度指向的是谁
    public ForceGuideGroup GetForceGuideGroup(GUIDE_FORCE_STEP eStep)
    {
        // Looks the logical step up in dicGuideObjIndex. Steps not in the map, or mapped past the
        // end of the list, give null.
        if (dicGuideObjIndex == null) return null;

        GUIDE_FORCE_STEP forNextStep = GUIDE_FORCE_STEP.NONE; //对应引导的真正步骤
        if (dicGuideObjIndex.TryGetValue(eStep, out forNextStep))
        {
            int nIndex = (int)forNextStep;
            if (nIndex >= m_LstForceGuide.Count) return null;
            return m_LstForceGuide[nIndex];
        }

        return null;
    }

    //强制引导是否已经结束
    public bool IsForceGuideOver()
    {
        // The guide counts as over once the step has moved beyond UPGRADE_WEAPON.
        return ForStep > (int)GUIDE_FORCE_STEP.UPGRADE_WEAPON;
    }



    // 是否是最高等级
    private static bool m_bIsUpMax=false;
    /// <summary>
    /// Flag kept in a static field, so it is shared across instances. This class only stores it.
    /// </summary>
    public bool bMaxGradeUp
    {
        get { return m_bIsUpMax; }
        set { m_bIsUpMax = value; }
    }
    #endregion 强制引导
    //----------------------------------------------------------------------
}
