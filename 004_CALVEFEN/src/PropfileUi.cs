/*
 * Holds the in-game HUD's values as EZData properties. Each value is a private read-only
 * Property<T> exposed twice: as the Property object for a view to bind, and as a plain property
 * whose setter and getter go through SetValue and GetValue. Visibility flags are bools, the heart
 * count is an int, and the enemy, score and time readouts are strings, so the code filling them
 * formats the text itself. The class holds no logic, and whatever sets these values decides what
 * the HUD shows.
 */
using EZData;

/// <summary>
/// In-game profile HUD: hearts, enemies or targets left, money, time and the kill badges.
/// </summary>
public class PropfileUi : Context
{
    /// <summary>
    /// Created with the object and never replaced, so a binding taken from HeartVisibleProperty
    /// stays on the same Property for the context's life.
    /// </summary>
    private readonly Property<bool> _privateHeartVisibleProperty = new Property<bool>();
    public Property<bool> HeartVisibleProperty
    {
        get { return _privateHeartVisibleProperty; }
    }
    /// <summary>
    /// Reading back gives the value last passed to SetValue, since both accessors use the same
    /// Property object.
    /// </summary>
    public bool HeartVisible
    {
        set { this.HeartVisibleProperty.SetValue(value); }
        get { return this.HeartVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// This flag is separate from HeartVisible, so the heart icon and its number can be shown or
    /// hidden independently.
    /// </summary>
    private readonly Property<bool> _privateHeartNumVisibleProperty = new Property<bool>();
    public Property<bool> HeartNumVisibleProperty
    {
        get { return _privateHeartNumVisibleProperty; }
    }
    public bool HeartNumVisible
    {
        set { this.HeartNumVisibleProperty.SetValue(value); }
        get { return this.HeartNumVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// The only numeric readout kept as an int. The enemy, score and time readouts below are
    /// strings.
    /// </summary>
    private readonly Property<int> _privateHeartNumProperty = new Property<int>();
    public Property<int> HeartNumProperty
    {
        get { return _privateHeartNumProperty; }
    }
    public int HeartNum
    {
        set { this.HeartNumProperty.SetValue(value); }
        get { return this.HeartNumProperty.GetValue(); }
    }

    private readonly Property<bool> _privateEnemyVisibleProperty = new Property<bool>();
    public Property<bool> EnemyVisibleProperty
    {
        get { return _privateEnemyVisibleProperty; }
    }
    public bool EnemyVisible
    {
        set { this.EnemyVisibleProperty.SetValue(value); }
        get { return this.EnemyVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// This flag is independent of EnemyVisible; nothing here ties the two together, so the setter
    /// decides which one shows.
    /// </summary>
    private readonly Property<bool> _privateTargetVisibleProperty = new Property<bool>();
    public Property<bool> TargetVisibleProperty
    {
        get { return _privateTargetVisibleProperty; }
    }
    public bool TargetVisible
    {
        set { this.TargetVisibleProperty.SetValue(value); }
        get { return this.TargetVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// This flag is its own flag, not derived from EnemyVisible or TargetVisible.
    /// </summary>
    private readonly Property<bool> _privateNumVisibleProperty = new Property<bool>();
    public Property<bool> NumVisibleProperty
    {
        get { return _privateNumVisibleProperty; }
    }
    public bool NumVisible
    {
        set { this.NumVisibleProperty.SetValue(value); }
        get { return this.NumVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// A string rather than a number, so any formatting, such as a "left/total" form, is done by
    /// whoever sets it.
    /// </summary>
    private readonly Property<string> _privateEnemyNumProperty = new Property<string>();
    public Property<string> EnemyNumProperty
    {
        get { return _privateEnemyNumProperty; }
    }
    public string EnemyNum
    {
        set { this.EnemyNumProperty.SetValue(value); }
        get { return this.EnemyNumProperty.GetValue(); }
    }

    /// <summary>
    /// Money shown as text; the caller converts and formats the number before setting it.
    /// </summary>
    private readonly Property<string> _privateScoreNumProperty = new Property<string>();
    public Property<string> ScoreNumProperty
    {
        get { return _privateScoreNumProperty; }
    }
    public string ScoreNum
    {
        set { this.ScoreNumProperty.SetValue(value); }
        get { return this.ScoreNumProperty.GetValue(); }
    }

    /// <summary>
    /// Time as preformatted text; no clock runs here, so the readout changes only when something
    /// sets it.
    /// </summary>
    private readonly Property<string> _privateTimeNumProperty = new Property<string>();
    public Property<string> TimeNumProperty
    {
        get { return _privateTimeNumProperty; }
    }
    public string TimeNum
    {
        set { this.TimeNumProperty.SetValue(value); }
        get { return this.TimeNumProperty.GetValue(); }
    }

    /// <summary>
    /// The kill badge flags start here. Each badge has its own bool, so several can be visible at
    /// once unless the setter clears the others.
    /// </summary>
    private readonly Property<bool> _privateComboVisibleProperty = new Property<bool>();
    public Property<bool> ComboVisibleProperty
    {
        get { return _privateComboVisibleProperty; }
    }
    public bool ComboVisible
    {
        set { this.ComboVisibleProperty.SetValue(value); }
        get { return this.ComboVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateHeadShotVisibleProperty = new Property<bool>();
    public Property<bool> HeadShotVisibleProperty
    {
        get { return _privateHeadShotVisibleProperty; }
    }
    public bool HeadShotVisible
    {
        set { this.HeadShotVisibleProperty.SetValue(value); }
        get { return this.HeadShotVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateSecKillVisibleProperty = new Property<bool>();
    public Property<bool> SecKillVisibleProperty
    {
        get { return _privateSecKillVisibleProperty; }
    }
    public bool SecKillVisible
    {
        set { this.SecKillVisibleProperty.SetValue(value); }
        get { return this.SecKillVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// This is the last badge flag. Hiding a badge again is up to the code that showed it.
    /// </summary>
    private readonly Property<bool> _privateLuckyShotVisibleProperty = new Property<bool>();
    public Property<bool> LuckyShotVisibleProperty
    {
        get { return _privateLuckyShotVisibleProperty; }
    }
    public bool LuckyShotVisible
    {
        set { this.LuckyShotVisibleProperty.SetValue(value); }
        get { return this.LuckyShotVisibleProperty.GetValue(); }
    }
}
