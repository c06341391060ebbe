/*
 * Holds the bindable round readout for the in-game HUD: the maximum and current round, two
 * visibility flags, and a wait text with its wait time. Each value is a private Property<T>
 * exposed both as the Property for binding and as a plain property that reads and writes through
 * it. The constructor takes the in-game view model but stores nothing, so the code that sets these
 * values owns every update.
 */
using EZData;

public class RoundUI : Context
{
    public RoundUI(ViewModelInGame viewModel)
    {
    }

    private readonly Property<int> _privateMaxRoundProperty = new Property<int>();
    public Property<int> MaxRoundProperty
    {
        get { return _privateMaxRoundProperty; }
    }
    public int MaxRound
    {
        set { this.MaxRoundProperty.SetValue(value); }
        get { return this.MaxRoundProperty.GetValue(); }
    }

    /// <summary>
    /// CurRound is not checked against MaxRound here, so any value set is stored as given.
    /// </summary>
    private readonly Property<int> _privateCurRoundProperty = new Property<int>();
    public Property<int> CurRoundProperty
    {
        get { return _privateCurRoundProperty; }
    }
    public int CurRound
    {
        set { this.CurRoundProperty.SetValue(value); }
        get { return this.CurRoundProperty.GetValue(); }
    }

    /// <summary>
    /// The spelling Visiable is part of the names, so bindings must use VisiableProperty and
    /// VisiableCountProperty exactly as written.
    /// </summary>
    private readonly Property<bool> _privateVisiableProperty = new Property<bool>();
    public Property<bool> VisiableProperty
    {
        get { return _privateVisiableProperty; }
    }
    public bool Visiable
    {
        set { this.VisiableProperty.SetValue(value); }
        get { return this.VisiableProperty.GetValue(); }
    }

    private readonly Property<bool> _privateVisiableCountProperty = new Property<bool>();
    public Property<bool> VisiableCountProperty
    {
        get { return _privateVisiableCountProperty; }
    }
    public bool VisiableCount
    {
        set { this.VisiableCountProperty.SetValue(value); }
        get { return this.VisiableCountProperty.GetValue(); }
    }

    private readonly Property<string> _privateWaitTxtProperty = new Property<string>();
    public Property<string> WaitTxtProperty
    {
        get { return _privateWaitTxtProperty; }
    }
    public string WaitTxt
    {
        set { this.WaitTxtProperty.SetValue(value); }
        get { return this.WaitTxtProperty.GetValue(); }
    }

    /// <summary>
    /// An int kept apart from the string WaitTxt, so the number and its label are set separately.
    /// </summary>
    private readonly Property<int> _privateWaitTimeProperty = new Property<int>();
    public Property<int> WaitTimeProperty
    {
        get { return _privateWaitTimeProperty; }
    }
    public int WaitTime
    {
        set { this.WaitTimeProperty.SetValue(value); }
        get { return this.WaitTimeProperty.GetValue(); }
    }
}
