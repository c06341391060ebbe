/*
 * Shows achievement groups in a menu page. Each time the page is shown, it initializes the
 * achievement state and fills the list, placing groups with a claimable reward ahead of the rest.
 * Claiming a reward sends a message whose success callback fills the list again. UI items are
 * reused by position, and new items are added only when the list holds fewer than the number of
 * groups.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using Aperture.Common;

public class AchievementMenu : MenuPage
{
    /// <summary>
    /// Set in Initialize, so Initialize must run before OnShow or FillAchievement touch the UI.
    /// </summary>
    public AchievementContext m_internalUI;

    /// <summary>
    /// Used here only for the number of achievement groups to walk.
    /// </summary>
    private AchievementData Data
    {
        get
        {
            return GameApp.Instance.AchievementData;
        }
    }

    /// <summary>
    /// 请求领取奖励
    /// </summary>
    public void SendGetReward(int group, int rewardIndex)
    {
        MsgAchievement msg = new MsgAchievement();
        // OnGetReward is passed as the reply handler, so the list is refreshed only after the
        // server answers.
        msg.SendGetReward(group, rewardIndex, OnGetReward);
    }
    /// <summary>
    /// 服务器返回是否可以领取奖励
    /// </summary>
    public void OnGetReward(bool result)
    {
        // A false reply leaves the displayed list unchanged.
        if (result)
        {
            FillAchievement();
        }
    }

    public void FillAchievement()
    {
        // Two passes give a stable ordering: claimable groups first, then all others, each pass in
        // group-index order. For example, with groups 0 to 3 where 1 and 3 are claimable, the
        // order is 1, 3, 0, 2.
        List<CALVEFEN.PlayerProfile.AchievementInfo> listAchievement = new List<CALVEFEN.PlayerProfile.AchievementInfo>();
        for (int i = 0; i < Data.ListGroup.Count; i++)
        {
            CALVEFEN.PlayerProfile.AchievementInfo info = Profile.GetAchievementInfoByGourpIndex(i);
            if (info.CanGetReward)
            {
                listAchievement.Add(info);
            }
        }
        for (int i = 0; i < Data.ListGroup.Count; i++)
        {
            CALVEFEN.PlayerProfile.AchievementInfo info = Profile.GetAchievementInfoByGourpIndex(i);
            if (!info.CanGetReward)
            {
                listAchievement.Add(info);
            }
        }
        // Row i is reused if it exists and otherwise appended. Rows beyond the current count are
        // left untouched here.
        for (int i = 0; i < listAchievement.Count; i++)
        {
            CALVEFEN.PlayerProfile.AchievementInfo info = listAchievement[i];
            AchievementRecord record = info.CurrentRewardConfig;
            AchievementInfo item = m_internalUI.Achievement.GetItem(i);
            if (item != null)
            {
                item.Desctipt = record.Descript;
                item.DestCount = record.DestCount;
                item.RewardMoney = record.RewardMoney.ToString();
                item.RewardEMoney = record.RewardEMoney.ToString();
                item.RewardStart = record.RewardStart.ToString();
                // A claimable group shows its target count, so its progress reads as full rather
                // than showing the raw current value.
                item.CurrentCount = info.CanGetReward ? record.DestCount : info.CurrentValue;
                item.CurrentIndex = info.RewardIndex;
                item.RecordCount = info.GroupConfig.RecordList.Count;
                item.GetBtnShow = info.CanGetReward;
                item.GetGotShow = info.IsCompleted;
                item.GroupIndex = info.GroupIndex;
            }
            else
            {
                m_internalUI.Achievement.Add(new AchievementInfo
                {
                    Desctipt = record.Descript,
                    DestCount = record.DestCount,
                    RewardMoney = record.RewardMoney.ToString(),
                    RewardEMoney = record.RewardEMoney.ToString(),
                    RewardStart = record.RewardStart.ToString(),
                    CurrentCount = info.CanGetReward ? record.DestCount : info.CurrentValue,
                    CurrentIndex = info.RewardIndex,
                    RecordCount = info.GroupConfig.RecordList.Count,
                    GetBtnShow = info.CanGetReward,
                    GetGotShow = info.IsCompleted,
                    GroupIndex = info.GroupIndex
                });
            }

        }
    }
    protected new void Start()
    {
        base.Start();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        DefaultLastPage = viewModel.GetMenu<AchievementMenu>();
        m_internalUI = viewModel.Context.achievementMenu;
    }

    protected override void OnShow(bool show)
    {
        base.OnShow(show);

        m_internalUI.OnShow(show);
        if (show)
        {
            // Runs before FillAchievement on every show, so the list is rebuilt each time the page
            // opens.
            GameApp.Instance.InitAchievement();
            FillAchievement();


            var widget = GameUIAPI.GetWidget("Panel-content", "UIGrid");
            UIGrid grid = widget.GetComponent<UIGrid>();
        }
    }
}
