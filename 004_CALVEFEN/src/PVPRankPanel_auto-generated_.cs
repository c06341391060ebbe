/*
 * Holds the rank panel's data as bindable properties with plain accessors. These are a list of
 * rank rows built with PVPModeMenu.RANK_MAX_NUM, plus the panel's rank, score, name and two time
 * strings.
 */
using UnityEngine;
using EZData;

public partial class PVPRankPanel : Context
{
    /// <summary>
    /// Built from PVPModeMenu.RANK_MAX_NUM and readonly, so the panel keeps the same list object
    /// and Reset can walk its rows from the constructor.
    /// </summary>
    private readonly Collection<PVPRankInfo> _privateRankList = new Collection<PVPRankInfo>(PVPModeMenu.RANK_MAX_NUM, false);
    
    private readonly Property<int> _privateRankProperty = new Property<int>();
    
    private readonly Property<int> _privateScoreProperty = new Property<int>();
    
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    /// <summary>
    /// RemainTime and RewardTime are kept as ready-formatted strings, not numbers; Reset leaves
    /// them and Name unchanged.
    /// </summary>
    private readonly Property<string> _privateRemainTimeProperty = new Property<string>();
    
    private readonly Property<string> _privateRewardTimeProperty = new Property<string>();
    
    public Collection<PVPRankInfo> RankList
    {
        get { return _privateRankList; }
    }
    
    public Property<int> RankProperty
    {
        get { return _privateRankProperty; }
    }
    
    /// <summary>
    /// Rank and Score here are the panel's own values, separate from each row's, and Reset sets
    /// both to zero.
    /// </summary>
    public int Rank
    {
        get { return RankProperty.GetValue(); }
        set { RankProperty.SetValue(value); }
    }
    
    public Property<int> ScoreProperty
    {
        get { return _privateScoreProperty; }
    }
    
    public int Score
    {
        get { return ScoreProperty.GetValue(); }
        set { ScoreProperty.SetValue(value); }
    }
    
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<string> RemainTimeProperty
    {
        get { return _privateRemainTimeProperty; }
    }
    
    public string RemainTime
    {
        get { return RemainTimeProperty.GetValue(); }
        set { RemainTimeProperty.SetValue(value); }
    }
    
    public Property<string> RewardTimeProperty
    {
        get { return _privateRewardTimeProperty; }
    }
    
    public string RewardTime
    {
        get { return RewardTimeProperty.GetValue(); }
        set { RewardTimeProperty.SetValue(value); }
    }
}
