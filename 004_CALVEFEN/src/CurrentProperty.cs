using EZData;

/// <summary>
/// The warehouse's panel for the property being upgraded: values, speed-up time and costs.
/// </summary>
public class CurrentProperty : Context
{
    /// <summary>
    /// Each value lives in a Property that the plain accessor only forwards to; everything but the
    /// two flags is text, so numbers must be formatted by whoever fills the panel.
    /// </summary>
    private readonly Property<string> _privateLocNameProperty = new Property<string>();
    public Property<string> LocNameProperty
    {
        get { return _privateLocNameProperty; }
    }
    public string LocName
    {
        set { this.LocNameProperty.SetValue(value); }
        get { return this.LocNameProperty.GetValue(); }
    }

    private readonly Property<string> _privateMinuteProperty = new Property<string>();
    public Property<string> MinuteProperty
    {
        get { return _privateMinuteProperty; }
    }
    public string Minute
    {
        set { this.MinuteProperty.SetValue(value); }
        get { return this.MinuteProperty.GetValue(); }
    }

    /// <summary>
    /// Both values are strings, set as already formatted text.
    /// </summary>
    private readonly Property<string> _privatecurrValueProperty = new Property<string>();
    public Property<string> currValueProperty
    {
        get { return _privatecurrValueProperty; }
    }
    public string currValue
    {
        set { this.currValueProperty.SetValue(value); }
        get { return this.currValueProperty.GetValue(); }
    }

    private readonly Property<string> _privatewillValueProperty = new Property<string>();
    public Property<string> willValueProperty
    {
        get { return _privatewillValueProperty; }
    }
    public string willValue
    {
        set { this.willValueProperty.SetValue(value); }
        get { return this.willValueProperty.GetValue(); }
    }

    /// <summary>
    /// bSpeedup and bChange are the only flags; nothing here ties them to the text values, so
    /// whoever fills the panel keeps them consistent.
    /// </summary>
    private readonly Property<bool> _privatebSpeedupProperty = new Property<bool>();
    public Property<bool> bSpeedupProperty
    {
        get { return _privatebSpeedupProperty; }
    }
    public bool bSpeedup
    {
        set { this.bSpeedupProperty.SetValue(value); }
        get { return this.bSpeedupProperty.GetValue(); }
    }

    private readonly Property<string> _privatespeedTimeProperty = new Property<string>();
    public Property<string> speedTimeProperty
    {
        get { return _privatespeedTimeProperty; }
    }
    public string speedTime
    {
        set { this.speedTimeProperty.SetValue(value); }
        get { return this.speedTimeProperty.GetValue(); }
    }

    private readonly Property<string> _privatespeedTipProperty = new Property<string>();
    public Property<string> speedTipProperty
    {
        get { return _privatespeedTipProperty; }
    }
    public string speedTip
    {
        set { this.speedTipProperty.SetValue(value); }
        get { return this.speedTipProperty.GetValue(); }
    }

    private readonly Property<string> _privatemaxMoneyProperty = new Property<string>();
    public Property<string> maxMoneyProperty
    {
        get { return _privatemaxMoneyProperty; }
    }
    public string maxMoney
    {
        set { this.maxMoneyProperty.SetValue(value); }
        get { return this.maxMoneyProperty.GetValue(); }
    }

    private readonly Property<string> _privatemaxCoinProperty = new Property<string>();
    public Property<string> maxCoinProperty
    {
        get { return _privatemaxCoinProperty; }
    }
    public string maxCoin
    {
        set { this.maxCoinProperty.SetValue(value); }
        get { return this.maxCoinProperty.GetValue(); }
    }

    private readonly Property<bool> _privatebChangeProperty = new Property<bool>();
    public Property<bool> bChangeProperty
    {
        get { return _privatebChangeProperty; }
    }
    public bool bChange
    {
        set { this.bChangeProperty.SetValue(value); }
        get { return this.bChangeProperty.GetValue(); }
    }

    private readonly Property<string> _privatemoneyTip1Property = new Property<string>();
    public Property<string> moneyTip1Property
    {
        get { return _privatemoneyTip1Property; }
    }
    public string moneyTip1
    {
        set { this.moneyTip1Property.SetValue(value); }
        get { return this.moneyTip1Property.GetValue(); }
    }

    private readonly Property<string> _privatemoneyTip2Property = new Property<string>();
    public Property<string> moneyTip2Property
    {
        get { return _privatemoneyTip2Property; }
    }
    public string moneyTip2
    {
        set { this.moneyTip2Property.SetValue(value); }
        get { return this.moneyTip2Property.GetValue(); }
    }
}
