/*
 * Holds one rank row's name, rank, score and visibility as bindable properties. Each plain
 * accessor reads and writes through its Property object, so values set from code go through that
 * same object.
 */
using UnityEngine;
using EZData;

public partial class PVPRankInfo : Context
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    private readonly Property<int> _privateRankProperty = new Property<int>();
    
    private readonly Property<int> _privateScoreProperty = new Property<int>();
    
    /// <summary>
    /// Created with false, while Reset sets true, so a row shows only once it is reset or set
    /// visible.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>(false);
    
    /// <summary>
    /// Returned for binding; the field is readonly, so this object stays the same for the row's
    /// lifetime.
    /// </summary>
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<int> RankProperty
    {
        get { return _privateRankProperty; }
    }
    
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
    
    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }
    
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }
}
