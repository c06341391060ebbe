/*
 * Exposes one achievement row as bindable EZData values: each plain property reads and writes the
 * value held in its Property<T>, and a view can bind to that Property<T> object. OnBtnGetReward
 * finds the AchievementMenu through ViewModel and hands it this row's GroupIndex and CurrentIndex,
 * so both must be set before the button can work.
 */
using EZData;

/// <summary>
/// One row of the achievement list (AchievementMenu fills it from the profile's achievement
/// groups).
/// </summary>
public class AchievementInfo : Context
{
    /// <summary>
    /// Each backing Property is readonly and made with the row, so a binding to it stays valid for
    /// the row's life; the plain setters change its value, never the object.
    /// </summary>
    private readonly Property<string> _privateDesctiptProperty = new Property<string>();
    public Property<string> DesctiptProperty
    {
        get { return _privateDesctiptProperty; }
    }
    public string Desctipt
    {
        set { this.DesctiptProperty.SetValue(value); }
        get { return this.DesctiptProperty.GetValue(); }
    }

    private readonly Property<int> _privateDestCountProperty = new Property<int>();
    public Property<int> DestCountProperty
    {
        get { return _privateDestCountProperty; }
    }
    public int DestCount
    {
        set { this.DestCountProperty.SetValue(value); }
        get { return this.DestCountProperty.GetValue(); }
    }

    /// <summary>
    /// Reward amounts are held as strings, unlike the int counts, so any number formatting happens
    /// before they are set.
    /// </summary>
    private readonly Property<string> _privateRewardMoneyProperty = new Property<string>();
    public Property<string> RewardMoneyProperty
    {
        get { return _privateRewardMoneyProperty; }
    }
    public string RewardMoney
    {
        set { this.RewardMoneyProperty.SetValue(value); }
        get { return this.RewardMoneyProperty.GetValue(); }
    }

    private readonly Property<string> _privateRewardEMoneyProperty = new Property<string>();
    public Property<string> RewardEMoneyProperty
    {
        get { return _privateRewardEMoneyProperty; }
    }
    public string RewardEMoney
    {
        set { this.RewardEMoneyProperty.SetValue(value); }
        get { return this.RewardEMoneyProperty.GetValue(); }
    }

    private readonly Property<string> _privateRewardStartProperty = new Property<string>();
    public Property<string> RewardStartProperty
    {
        get { return _privateRewardStartProperty; }
    }
    public string RewardStart
    {
        set { this.RewardStartProperty.SetValue(value); }
        get { return this.RewardStartProperty.GetValue(); }
    }

    private readonly Property<int> _privateCurrentCountProperty = new Property<int>();
    public Property<int> CurrentCountProperty
    {
        get { return _privateCurrentCountProperty; }
    }
    public int CurrentCount
    {
        set { this.CurrentCountProperty.SetValue(value); }
        get { return this.CurrentCountProperty.GetValue(); }
    }

    /// <summary>
    /// Together with GroupIndex, picks which step's reward the claim asks for.
    /// </summary>
    private readonly Property<int> _privateCurrentIndexProperty = new Property<int>();
    public Property<int> CurrentIndexProperty
    {
        get { return _privateCurrentIndexProperty; }
    }
    public int CurrentIndex
    {
        set { this.CurrentIndexProperty.SetValue(value); }
        get { return this.CurrentIndexProperty.GetValue(); }
    }

    private readonly Property<int> _privateRecordCountProperty = new Property<int>();
    public Property<int> RecordCountProperty
    {
        get { return _privateRecordCountProperty; }
    }
    public int RecordCount
    {
        set { this.RecordCountProperty.SetValue(value); }
        get { return this.RecordCountProperty.GetValue(); }
    }

    /// <summary>
    /// GetBtnShow and GetGotShow are separate flags; nothing in this class ties one to the other,
    /// so whoever sets one sets both.
    /// </summary>
    private readonly Property<bool> _privateGetBtnShowProperty = new Property<bool>();
    public Property<bool> GetBtnShowProperty
    {
        get { return _privateGetBtnShowProperty; }
    }
    public bool GetBtnShow
    {
        set { this.GetBtnShowProperty.SetValue(value); }
        get { return this.GetBtnShowProperty.GetValue(); }
    }

    private readonly Property<bool> _privateGetGotShowProperty = new Property<bool>();
    public Property<bool> GetGotShowProperty
    {
        get { return _privateGetGotShowProperty; }
    }
    public bool GetGotShow
    {
        set { this.GetGotShowProperty.SetValue(value); }
        get { return this.GetGotShowProperty.GetValue(); }
    }

    /// <summary>
    /// Index of the group in AchievementData.ListGroup, the index the server and the profile use.
    /// </summary>
    private readonly Property<int> _privateGroupIndexProperty = new Property<int>();
    public Property<int> GroupIndexProperty
    {
        get { return _privateGroupIndexProperty; }
    }
    public int GroupIndex
    {
        set { this.GroupIndexProperty.SetValue(value); }
        get { return this.GroupIndexProperty.GetValue(); }
    }

    /// <summary>
    /// The row's claim button: asks the server for the group's current reward.
    /// </summary>
    public void OnBtnGetReward()
    {
        // If ViewModel gives back no AchievementMenu, the as-cast yields null and the next line
        // throws NullReferenceException.
        AchievementMenu menu = ViewModel.Instance.GetMenuByType(typeof(AchievementMenu)) as AchievementMenu;
        // Only the two indexes are sent; the reward strings this row shows play no part in the
        // request.
        menu.SendGetReward(GroupIndex, CurrentIndex);
    }
}
