/*
 * Sets up the menu UI. On Awake it builds the GameUIRoot context, binds it to the NGUI view, and
 * registers every MenuPage under the menu controller by its concrete type before initializing each
 * one. Other code reaches it through the static Instance and looks pages up with the GetMenu
 * methods. InitUI picks the panels to show from the game's last state. PopMenu opens at most one
 * pending popup per call and, once one is up, opens nothing more until EndPop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CALVEFEN;

public class ViewModel : MonoBehaviour
{
    public NguiRootContext View;
    public GameUIRoot Context;
    public MenuController menuController;

    private static ViewModel mInstance;
    /// <summary>
    /// Keyed by each page's runtime type; a second page of the same type replaces the first.
    /// </summary>
    private Dictionary<Type, MenuPage> m_pages = new Dictionary<Type, MenuPage>();

    public MenuPage GetMenuByType(Type type)
    {
        if(m_pages.ContainsKey(type))
        {
            return m_pages[type];
        }

        return null;
    }

    public T GetMenu<T>() where T : MenuPage
    {
        foreach(var keypair in m_pages)
        {
            // Matches subclasses too and returns the first hit found while iterating, unlike
            // GetMenuByType and GetMenu(Type), which need the exact type.
            if(keypair.Value is T)
            {
                return keypair.Value as T;
            }
        }

        return null;
    }

    public MenuPage GetMenu(Type type)
    {
        foreach (var keypair in m_pages)
        {
            if (keypair.Value != null && (keypair.Value as MenuPage).GetType() == type)
            {
                return keypair.Value;
            }       
        }

        return null;
    }

    void Awake()
    {
        mInstance = this;

        Context = new GameUIRoot(this);
        View.SetContext(Context);

        // The true argument includes inactive pages, so hidden menus are registered as well.
        var pages = menuController.transform.GetComponentsInChildren<MenuPage>(true);
        foreach(var page in pages)
        {
            if(page)
            {
                m_pages[page.GetType()] = page;
            }
        }

        // This is a second pass, so every page is already registered when any page's Initialize
        // runs and looks up other pages.
        foreach(var page in pages)
        {
            if(page)
            {
                page.Initialize(this);
            }
        }
    }

    void Update()
    {
        Context.wavemodeMenu.Update();
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static ViewModel Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// 初始化UI
    /// 并且显示/隐藏相关面板
    /// </summary>
    public void InitUI()
    {
        if (View != null)
        {
            View.gameObject.SetActive(false);
            InitUiImp();
            
            View.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化页面的状态
    /// </summary>
    private void InitUiImp()
    {
        // Every branch resets LastState to eNone, so a restart or abort panel set is shown only
        // once.
        switch (GameApp.Instance.LastState)
        {
            case GameApp.LastGameState.eRestart:
                string[] aPanelList = 
                    {
                        "Panel-Background", 
                        "Panel-playerinfo", 
                        "Panel-Prepare",
                        "Panel-UnlockSlotCheck"
                    };
                GameUIAPI.ShowPanel(aPanelList);
                GameApp.Instance.LastState = GameApp.LastGameState.eNone;
                break;
            case GameApp.LastGameState.eAbort:
                // After an abort, PVP mode shows the PVP win panel and other modes show the stage
                // list.
                if (GameApp.Instance.Profile.gameMode == PlayerProfile.GameMode.PVPMode)
                {
                    GameUIAPI.ShowPanel(new string[] { 
                                                "Panel-Background", 
                                                "Panel-playerinfo", 
                                                "Panel-PVPWin",
                                                "Panel-Newweapon"});
                }
                else
                {
                    GameUIAPI.ShowPanel(new string[] { 
                                                "Panel-Background", 
                                                "Panel-playerinfo", 
                                                "Panel-Stages", 
                                                "Panel-Newweapon"});
                }
                GameApp.Instance.LastState = GameApp.LastGameState.eNone;
                break;


            default:
                GameApp.Instance.LastState = GameApp.LastGameState.eNone;
                break;
        }
    }

    bool popMenu = false;
    /// <summary>
    /// 如果有需要弹出的界面就弹出
    /// 暂定为弹出后，只有点击才会关闭
    /// </summary>
    public void PopMenu()
    {
        // Set by each popup below except the forced guide and cleared only by EndPop, so an open
        // popup blocks later ones until it reports closing.
        if (popMenu)
            return;

        // Checked in priority order, so at most one popup opens per call; the rank reward and
        // login gift flags are consumed here, but the mission guide flag is not.
        if (MsgPVPRecord.ShowRankRewardMenu)
        {
            MsgPVPRecord.ShowRankRewardMenu = false;
            GetMenu<RankRewardMenu>().Show(null);
            popMenu = true;
        }
        else if (MsgLoginGift.delayShowLoginGift)
        {
            MsgLoginGift.delayShowLoginGift = false;
            Context.LoginGiftMenu.OnShow(true);
            popMenu = true;
        }
        else if(GameApp.Instance.Profile.MissionGuide)
        {
            popMenu = true;
            GameUIAPI.ShowWindow("Panel-MissionGuide", null, false, true);
        }
        else if (GetMenu<MainMenu>().BForceGuideProcess)
        {
            GetMenu<MainMenu>().ForceGuideProcess();
        }
    }

    public void EndPop()
    {
        popMenu = false;
    }

    public bool IsNeedPopMenu()
    {
        // The forced guide is not counted here.
        return GameApp.Instance.Profile.MissionGuide || MsgLoginGift.delayShowLoginGift || MsgPVPRecord.ShowRankRewardMenu;
    }
}
