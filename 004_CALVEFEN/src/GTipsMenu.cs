/*
 * Shows the chain of windows that follows a rise in level: a level-up window that counts four
 * values up from old to new, a window listing store goods the new level unlocks, and a window
 * naming the function just opened and the next one due. InitTips compares the profile with the new
 * values, fills the row lists and unlock data, sets one bit in m_nTips per window to show, and
 * calls OpenTips. Each OpenTips call, including those from the two button handlers, opens the
 * window for the lowest bit still set, clears that bit and closes the earlier panels. Update runs
 * the count-up while the level-up window is marked as showing, and three plain serializable groups
 * of objects, ids and timings follow the class.
 */
using Aperture;
using CALVEFEN;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GTipsMenu : MenuPage
{
    private GTipsContext m_internalUI;
    /// <summary>
    /// Bit mask of windows still to show, built from DLG_TYPE values; for example 7 means level-up,
    /// item unlock and function windows are all pending.
    /// </summary>
    private int m_nTips;
    /// <summary>
    /// While true, Update keeps revealing and counting up the new-value rows.
    /// </summary>
    private bool m_bLevUpShow;
    /// <summary>
    /// Real time of the last row reveal, so rows appear m_fLevChgVisTime seconds apart.
    /// </summary>
    private float m_frealTimeCount;
    /// <summary>
    /// Reveal ticks since the level-up window opened; row LEV_ATTR_COUNT plus this index is the
    /// next one shown.
    /// </summary>
    private int m_levUiIdx;
    public float m_fLevChgVisTime;
    /// <summary>
    /// Divisor for the count-up: a change smaller than this rises by one per frame, a larger one by
    /// change divided by this, so it finishes in about this many frames.
    /// </summary>
    public int m_nLevChgShowTime;
    /// <summary>
    /// Four rows (level, exp, money, coins); list rows 0 to 3 hold old values and rows 4 to 7 the
    /// new ones.
    /// </summary>
    private readonly int LEV_ATTR_COUNT;
    /// <summary>
    /// Count flags a function opened by this rise with Name as its text; Count2 flags a later one
    /// with its text in Name1.
    /// </summary>
    private GTipsMenu.ItemTipInfo m_openItem;
    private List<GTipsMenu.ItemTipInfo> lstLUWItem;
    private List<GTipsMenu.ItemTipInfo> lstUNItem;
    /// <summary>
    /// Counters that start at the old values and are stepped up to the matching entries of
    /// lstLevChgNextItem.
    /// </summary>
    private List<GTipsMenu.LevUpItem> lstLevChgPreItem;
    private List<GTipsMenu.LevUpItem> lstLevChgNextItem;

    public GTipsMenu()
    {
        this.lstLUWItem = new List<GTipsMenu.ItemTipInfo>();
        this.lstUNItem = new List<GTipsMenu.ItemTipInfo>();
        this.lstLevChgPreItem = new List<GTipsMenu.LevUpItem>();
        this.lstLevChgNextItem = new List<GTipsMenu.LevUpItem>();
        this.m_fLevChgVisTime = 0.1f;
        this.m_nLevChgShowTime = 5;
        this.LEV_ATTR_COUNT = 4;
    }

    /// <summary>
    /// Picks texts by which flags are set: both give the function title with opened and next texts
    /// in Tips and Tips1; only one puts its text in Tips2 under its own title and blanks the
    /// others. With neither flag the texts are left as they were, but OpenTips only calls this when
    /// bit 4 was set, which needs one flag.
    /// </summary>
    private void FuncUnLockShow()
    {
        if ((this.m_openItem.Count != 0) && (this.m_openItem.Count2 != 0))
        {
            this.m_internalUI.TipsTitle = GameApp.Instance.LocalizationEx["TIPS_IS_FUN_TITLE"];
            this.m_internalUI.Tips = string.Format(GameApp.Instance.LocalizationEx["TIPS_IS_FUN_OPEN"], this.m_openItem.Name);
            this.m_internalUI.Tips1 = string.Format(GameApp.Instance.LocalizationEx["TIPS_IS_PRE_FUN"], this.m_openItem.Name1);
            this.m_internalUI.Tips2 = string.Empty;
        }
        else if (this.m_openItem.Count != 0)
        {
            this.m_internalUI.TipsTitle = GameApp.Instance.LocalizationEx["TIPS_IS_FUN_TITLE"];
            this.m_internalUI.Tips2 = string.Format(GameApp.Instance.LocalizationEx["TIPS_IS_FUN_OPEN"], this.m_openItem.Name);
            this.m_internalUI.Tips = string.Empty;
            this.m_internalUI.Tips1 = string.Empty;
        }
        else if (this.m_openItem.Count2 != 0)
        {
            this.m_internalUI.TipsTitle = GameApp.Instance.LocalizationEx["TIPS_IS_PRE_TITLE"];
            this.m_internalUI.Tips2 = string.Format(GameApp.Instance.LocalizationEx["TIPS_IS_PRE_FUN"], this.m_openItem.Name1);
            this.m_internalUI.Tips = string.Empty;
            this.m_internalUI.Tips1 = string.Empty;
        }
        this.m_internalUI.FuncIcon = this.m_openItem.Icon;
        // The main and See parts show only when a function opened now; otherwise the SeeM part
        // shows instead.
        this.m_internalUI.MainVisible = this.m_openItem.Count != 0;
        this.m_internalUI.SeeVisible = this.m_internalUI.MainVisible;
        this.m_internalUI.SeeMVisible = !this.m_internalUI.MainVisible;
    }

    /// <summary>
    /// Writes the reward list into the shared TipsInventory by index, reusing a slot that exists
    /// and adding one where GetItem gives null, then hides slots past the list so entries from an
    /// earlier window do not linger.
    /// </summary>
    private void LevelUpRewardTipShow()
    {
        for (int i = 0; i < this.lstLUWItem.Count; i++)
        {
            GTipsMenu.ItemTipInfo info = this.lstLUWItem[i];
            TipsItemInfo item = this.m_viewModel.Context.tipsUI.TipsInventory.GetItem(i);
            if (item == null)
            {
                this.m_viewModel.Context.tipsUI.TipsInventory.Add(new TipsItemInfo { Count = info.Count.ToString(), Icon = info.Icon, Name = info.Name, Visible = true });
            }
            else
            {
                item.Count = info.Count.ToString();
                item.Icon = info.Icon;
                item.Name = info.Name;
                item.Visible = true;
            }
        }
        for (int j = this.lstLUWItem.Count; j < this.m_viewModel.Context.tipsUI.TipsInventory.Count; j++)
        {
            TipsItemInfo extraItem = this.m_viewModel.Context.tipsUI.TipsInventory.GetItem(j);
            if (extraItem != null)
            {
                extraItem.Visible = false;
            }
        }
    }

    private void LevelUpTisShow()
    {
    }

    /// <summary>
    /// The tips of a rise to nLevel that the server's role record brings, read against the profile it
    /// replaces: the level-up window counts the level, exp, money and coins up to the record's; the
    /// goods the new level unlocks in the store, and the function it opens with the next one to come,
    /// follow as the item-unlock and function notices. The level-up window opens.
    /// </summary>
    public void InitTips(int nLevel, int nExp, int nMoney, int nCoins)
    {
        int nOldLevel = this.Profile.Level;
        int[] pre = { nOldLevel, this.Profile.Exp, this.Profile.Money, this.Profile.Coins };
        int[] next = { nLevel, nExp, nMoney, nCoins };
        this.m_nTips = (int)DLG_TYPE.LEVEL_UP;
        this.lstLevChgPreItem.Clear();
        this.lstLevChgNextItem.Clear();
        for (int i = 0; i < this.LEV_ATTR_COUNT; i++)
        {
            this.lstLevChgPreItem.Add(new GTipsMenu.LevUpItem(pre[i]));
            this.lstLevChgNextItem.Add(new GTipsMenu.LevUpItem(next[i]));
            // The new-value rows are revealed again one by one.
            this.m_internalUI.LevUpTipList.SetVisible(this.LEV_ATTR_COUNT + i, false);
        }
        // Goods whose buy level lies in the range above the old level up to the new one are newly
        // unlocked; for 3 to 5, levels 4 and 5 count but 3 does not.
        this.lstUNItem.Clear();
        foreach (IStoreGoods goods in GameApp.Instance.StoreData.All)
        {
            if (goods.BuyLevel > nOldLevel && goods.BuyLevel <= nLevel)
            {
                this.lstUNItem.Add(new GTipsMenu.ItemTipInfo(goods.Image, goods.LocName));
            }
        }
        if (this.lstUNItem.Count > 0)
        {
            this.m_nTips |= (int)DLG_TYPE.ITEM_UNLOCK;
        }
        this.m_openItem = new GTipsMenu.ItemTipInfo();
        int nNextLev = int.MaxValue;
        // A guide level in the same range marks a function opened; with several, the last one
        // enumerated wins and Count2 and Name1 are carried over. A guide level above the new one
        // is kept only if it is the lowest seen so far, so for old 3, new 5 and guides at 4, 7 and
        // 6, the one at 4 opens and the one at 6 is named next.
        foreach (KeyValuePair<string, NewUserGuideLevelConfig> guide in GameApp.Instance.GuideLevel.AllDic)
        {
            int nLev = guide.Value.Lev;
            if (nLev > nOldLevel && nLev <= nLevel)
            {
                this.m_openItem = new GTipsMenu.ItemTipInfo(guide.Key, guide.Key, 1, this.m_openItem.Count2, this.m_openItem.Name1);
            }
            else if (nLev > nLevel && nLev < nNextLev)
            {
                nNextLev = nLev;
                this.m_openItem.Count2 = 1;
                this.m_openItem.Name1 = guide.Key;
            }
        }
        if (this.m_openItem.Count != 0 || this.m_openItem.Count2 != 0)
        {
            this.m_nTips |= (int)DLG_TYPE.FUNC_OPEN;
        }
        Debuger.Log("InitTips 1: m_nTips = " + this.m_nTips);
        this.OpenTips();
    }

    /// <summary>
    /// Must run before InitTips, which writes to m_internalUI; it is the same tipsUI the other
    /// methods reach through m_viewModel.
    /// </summary>
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        this.m_internalUI = viewModel.Context.tipsUI;
        this.m_viewModel = viewModel;
    }

    /// <summary>
    /// Moves to the next pending window, then closes Panel-Win in the same form OpenTips uses to
    /// close panels and shows the main menu.
    /// </summary>
    public void OnBtnFunc()
    {
        this.OpenTips();
        GameUIAPI.ShowWindow("Panel-Win", null, false, false);
        this.m_viewModel.GetMenu<MainMenu>().Show(null);
    }

    /// <summary>
    /// Same as OnBtnFunc, then also opens the store from the main menu.
    /// </summary>
    public void OnBtnShop()
    {
        this.OpenTips();
        GameUIAPI.ShowWindow("Panel-Win", null, false, false);
        this.m_viewModel.GetMenu<MainMenu>().Show(null);
        this.m_viewModel.GetMenu<MainMenu>().OnBtnStore();
    }

    /// <summary>
    /// Bits are handled in order 1, 2, 4, one per call; XOR clears the bit just tested, so with
    /// m_nTips at 7 successive calls show level-up, item unlock, function, then close all three
    /// panels.
    /// </summary>
    public void OpenTips()
    {
        if ((this.m_nTips & 1) == 1)
        {
            this.m_nTips ^= 1;
            GameUIAPI.ShowWindow("Panel-LevelUpTips", null, false, true);
            this.m_bLevUpShow = true;
            this.m_levUiIdx = 0;
            // Old values go in rows 0 to 3 straight away; the new-value rows stay hidden until
            // Update reveals them.
            for (int i = 0; i < this.lstLevChgPreItem.Count; i++)
            {
                GTipsMenu.LevUpItem item = this.lstLevChgPreItem[i];
                if (item != null)
                {
                    this.m_viewModel.Context.tipsUI.LevUpTipList.SetVisible(i, true);
                    this.m_viewModel.Context.tipsUI.LevUpTipList.SetText(i, item.Num.ToString());
                    Debuger.Log("InitTips 3 OpenTips: lstLevChgPreItem SetVisible i = " + i);
                }
            }
            this.LevelUpTisShow();
            this.LevelUpRewardTipShow();
        }
        else if ((this.m_nTips & 2) == 2)
        {
            // When IsForceStep reports BUY_WEAPON at step 0, it is moved on to step 1 before the
            // unlock panel opens.
            if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 0))
            {
                GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 1);
            }
            this.m_nTips ^= 2;
            GameUIAPI.ShowWindow("Panel-LevelUpTips", null, false, false);
            this.m_bLevUpShow = false;
            Debuger.Log("m_bLevUpShow = false 3");
            GameUIAPI.ShowWindow("Panel-ItemUnLock", null, false, true);
            this.WeaponUnLockShow();
        }
        else if ((this.m_nTips & 4) == 4)
        {
            this.m_nTips ^= 4;
            GameUIAPI.ShowWindow("Panel-LevelUpTips", null, false, false);
            GameUIAPI.ShowWindow("Panel-ItemUnLock", null, false, false);
            this.m_bLevUpShow = false;
            Debuger.Log("m_bLevUpShow = false 4");
            GameUIAPI.ShowWindow("Panel-FuncUnLock", null, false, true);
            this.FuncUnLockShow();
        }
        else
        {
            this.m_bLevUpShow = false;
            Debuger.Log("m_bLevUpShow = false 5");
            GameUIAPI.ShowWindow("Panel-LevelUpTips", null, false, false);
            GameUIAPI.ShowWindow("Panel-ItemUnLock", null, false, false);
            GameUIAPI.ShowWindow("Panel-FuncUnLock", null, false, false);
        }
    }

    /// <summary>
    /// Each frame: reveal one more new-value row when the interval has passed, step each visible
    /// row toward its target, and stop once all four rows match.
    /// </summary>
    private void Update()
    {
        if (this.m_bLevUpShow)
        {
            if (Time.realtimeSinceStartup > (this.m_frealTimeCount + this.m_fLevChgVisTime))
            {
                this.m_frealTimeCount = Time.realtimeSinceStartup;
                int i = this.LEV_ATTR_COUNT + this.m_levUiIdx;
                // Index 8 is past the last of the eight rows; m_levUiIdx keeps growing after all
                // are shown, so this check stops out-of-range calls.
                if ((i < 8) && (i >= 0))
                {
                    this.m_viewModel.Context.tipsUI.LevUpTipList.SetVisible(i, true);
                    Debuger.Log("InitTips 4 OpenTips: LevChgInitShow SetVisible i = " + i);
                }
                this.m_levUiIdx++;
            }
            int nFinish = 0;
            for (int j = 0; j < this.LEV_ATTR_COUNT; j++)
            {
                if (this.m_viewModel.Context.tipsUI.LevUpTipList.Visible(this.LEV_ATTR_COUNT + j))
                {
                    // The step is fixed by the whole change from the starting value, not the
                    // remaining gap, so it stays constant. Exp going from 100 to 123 gives 23,
                    // steps of 23 / 5 = 4: 104, 108 and so on to 124, clamped to 123. Level 3 to 5
                    // gives 2, so it rises by one. A drop makes diff negative, and Min sets the
                    // new value at once.
                    int diff = this.lstLevChgNextItem[j].Num - this.lstLevChgPreItem[j].InitNum;
                    if (diff < this.m_nLevChgShowTime)
                    {
                        this.lstLevChgPreItem[j].Num = Mathf.Min(this.lstLevChgPreItem[j].Num + 1, this.lstLevChgNextItem[j].Num);
                        this.m_viewModel.Context.tipsUI.LevUpTipList.SetText(this.LEV_ATTR_COUNT + j, this.lstLevChgPreItem[j].Num.ToString());
                    }
                    else if (diff >= this.m_nLevChgShowTime)
                    {
                        GTipsMenu.LevUpItem preItem = this.lstLevChgPreItem[j];
                        preItem.Num += diff / this.m_nLevChgShowTime;
                        this.lstLevChgPreItem[j].Num = Mathf.Min(this.lstLevChgPreItem[j].Num, this.lstLevChgNextItem[j].Num);
                        this.m_viewModel.Context.tipsUI.LevUpTipList.SetText(this.LEV_ATTR_COUNT + j, this.lstLevChgPreItem[j].Num.ToString());
                    }
                }
                Debuger.Log("InitTips 4 OpenTips: LevChgShow SetText i = " + (this.LEV_ATTR_COUNT + j) + " value = " + this.lstLevChgPreItem[j].Num);
                // Rows not yet revealed still count as finished if their old and new values are
                // equal.
                if (this.lstLevChgPreItem[j].Num == this.lstLevChgNextItem[j].Num)
                {
                    nFinish++;
                    Debuger.Log("InitTips 4 OpenTips: LevChgShow SetText nFinish = " + nFinish);
                }
            }
            if (nFinish == this.LEV_ATTR_COUNT)
            {
                this.m_bLevUpShow = false;
                Debuger.Log("m_bLevUpShow = false 1");
            }
        }
    }

    /// <summary>
    /// Fills TipsInventory from the unlocked goods the same way LevelUpRewardTipShow fills rewards,
    /// but with empty counts.
    /// </summary>
    private void WeaponUnLockShow()
    {
        for (int i = 0; i < this.lstUNItem.Count; i++)
        {
            GTipsMenu.ItemTipInfo info = this.lstUNItem[i];
            TipsItemInfo item = this.m_viewModel.Context.tipsUI.TipsInventory.GetItem(i);
            if (item == null)
            {
                this.m_viewModel.Context.tipsUI.TipsInventory.Add(new TipsItemInfo { Count = string.Empty, Icon = info.Icon, Name = info.Name, Visible = true });
            }
            else
            {
                item.Count = string.Empty;
                item.Icon = info.Icon;
                item.Name = info.Name;
                item.Visible = true;
            }
        }
        for (int j = this.lstUNItem.Count; j < this.m_viewModel.Context.tipsUI.TipsInventory.Count; j++)
        {
            TipsItemInfo extraItem = this.m_viewModel.Context.tipsUI.TipsInventory.GetItem(j);
            if (extraItem != null)
            {
                extraItem.Visible = false;
            }
        }
        // The shop part shows only if no function window is still pending after this one; the See
        // part follows it and SeeM takes the opposite.
        this.m_internalUI.ShopVisible = (this.m_nTips & 4) != 4;
        this.m_internalUI.SeeVisible = this.m_internalUI.ShopVisible;
        this.m_internalUI.SeeMVisible = !this.m_internalUI.ShopVisible;
    }


    /// <summary>
    /// Values are single bits so several windows can be pending in m_nTips at once.
    /// </summary>
    public enum DLG_TYPE
    {
        ITEM_UNLOCK = 2,
        FUNC_OPEN = 4,
        LEVEL_UP = 1
    }

    public class ItemTipInfo
    {
        private int m_nCount;
        private int m_nCount1;
        private string m_strIcon;
        private string m_strName;
        private string m_strName1;

        /// <summary>
        /// Icon is fixed at construction; counts and names can be changed later, as InitTips does
        /// for the next function.
        /// </summary>
        public ItemTipInfo(string strIcon = "", string strName = "", int nCount = 0, int nCount1 = 0, string strName1 = "")
        {
            this.m_strIcon = strIcon;
            this.m_strName = strName;
            this.m_nCount = nCount;
            this.m_nCount1 = nCount1;
            this.m_strName1 = strName1;
        }

        public int Count
        {
            get =>  this.m_nCount;
            set => this.m_nCount = value;
        }

        public int Count2
        {
            get => this.m_nCount1;
            set => this.m_nCount1 = value;
        }

        public string Icon
        {
            get => this.m_strIcon;
        }

        public string Name
        {
            get =>  this.m_strName;
            set => this.m_strName = value;
        }

        public string Name1
        {
            get => this.m_strName1;
            set => this.m_strName1 = value;
        }
    }

    public class LevUpItem
    {
        /// <summary>
        /// Starting value kept so Update can size each step from the whole change.
        /// </summary>
        private int m_nInitNum;
        private int m_nNum;
        private bool m_bVisible;

        public LevUpItem(int nNum = 0, bool bVisible = false)
        {
            this.m_nNum = nNum;
            this.m_bVisible = bVisible;
            this.m_nInitNum = nNum;
        }

        public int Num
        {
            get => this.m_nNum;
            set => this.m_nNum = value;
        }

        public bool Visible
        {
            get => this.m_bVisible;
        }

        public int InitNum
        {
            get => this.m_nInitNum;
        }
    }
}

/// <summary>
/// Serializable lets Unity save these public fields when the class is held in a serialized
/// component field.
/// </summary>
[Serializable]
public class ForceGuideChildGroup
{
    public int itemId;
    public GameObject pnlLayerModify;
    public GameObject TipItem;
    public float delayShowTime;
}

/// <summary>
/// lstChild holds nested groups of the same shape as ForceGuideChildGroup.
/// </summary>
[Serializable]
public class ForceGuideGroup
{
    public GameObject pnlLayerModify;
    public GameObject TipItem;
    public GameObject TipItem1;
    public int battleId;
    public int itemId;
    public float delayShowTime;
    public bool bHardInput;
    public List<ForceGuideChildGroup> lstChild;
}

[Serializable]
public class FuncGuideGroup
{
    public GameObject TipItem;
    public float startShowTime;
    public float continueTime;
    public int battleId;
    public GameObject pnlLayerModify;
    public int itemId;
    public float delayShowTime;
    public bool bHardInput;
}
