/*
 * Holds the values shown for a base level-up: current and upcoming value, cost, icon, durations,
 * speed-up and replace-pay coin amounts, a tip, and two visibility flags. Each plain C# property
 * reads or writes a matching EZData Property<T> kept in a readonly field, and those Property
 * objects are exposed through read-only getters. The constructor calls Reset, so a new instance
 * starts with zero numbers, empty strings and both action flags off.
 */
using UnityEngine;
using EZData;

/// <summary>
/// Derives from the EZData Context and keeps every value inside the Property objects rather than in
/// fields of its own, so Money and MoneyProperty.GetValue() always return the same result.
/// </summary>
public class BaseLevelUpDetail : Context
{
    // UI properties:
    public int Money { get { return MoneyProperty.GetValue(); } set { MoneyProperty.SetValue(value); } }
    public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }
    public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }
    public string WillValue { get { return WillValueProperty.GetValue(); } set { WillValueProperty.SetValue(value); } }
    public float ReplacePayCoin { get { return ReplacePayCoinProperty.GetValue(); } set { ReplacePayCoinProperty.SetValue(value); } }
    public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }
    public string RemainTime { get { return RemainTimeProperty.GetValue(); } set { RemainTimeProperty.SetValue(value); } }
    public int SpeedUpCoin { get { return SpeedUpCoinProperty.GetValue(); } set { SpeedUpCoinProperty.SetValue(value); } }

    public string Tip { get { return TipProperty.GetValue(); } set { TipProperty.SetValue(value); } }

    public bool SpeedUpVisible { get { return SpeedUpVisibleProperty.GetValue(); } set { SpeedUpVisibleProperty.SetValue(value); } }
    public bool ReplacePayVisible { get { return ReplacePayVisibleProperty.GetValue(); } set { ReplacePayVisibleProperty.SetValue(value); } }

    public BaseLevelUpDetail()
    {
        // This call works because C# runs all field initializers, which create the Property
        // objects, before the constructor body.
        Reset();
    }

    /// <summary>
    /// Readonly, so the Property instance is never replaced and anything holding MoneyProperty
    /// keeps working with the same object.
    /// </summary>
    private readonly Property<int> _privateMoneyProperty = new Property<int>();
    public Property<int> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    private readonly Property<string> _privateValueProperty = new Property<string>();
    public Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }

    private readonly Property<string> _privateWillValueProperty = new Property<string>();
    public Property<string> WillValueProperty
    {
        get { return _privateWillValueProperty; }
    }

    private readonly Property<float> _privateReplacePayCoinProperty = new Property<float>();
    public Property<float> ReplacePayCoinProperty
    {
        get { return _privateReplacePayCoinProperty; }
    }

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }

    private readonly Property<string> _privateRemainTimeProperty = new Property<string>();
    public Property<string> RemainTimeProperty
    {
        get { return _privateRemainTimeProperty; }
    }

    private readonly Property<int> _privateSpeedUpCoinProperty = new Property<int>();
    public Property<int> SpeedUpCoinProperty
    {
        get { return _privateSpeedUpCoinProperty; }
    }

    private readonly Property<string> _privateTipProperty = new Property<string>();
    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }

    private readonly Property<bool> _privateSpeedUpVisibleProperty = new Property<bool>();
    public Property<bool> SpeedUpVisibleProperty
    {
        get { return _privateSpeedUpVisibleProperty; }
    }

    private readonly Property<bool> _privateReplacePayVisibleProperty = new Property<bool>();
    public Property<bool> ReplacePayVisibleProperty
    {
        get { return _privateReplacePayVisibleProperty; }
    }

    /// <summary>
    /// Restores defaults so the same instance can be reused. Icon and Value are not touched here,
    /// so they keep whatever was last assigned until a caller sets them.
    /// </summary>
    public void Reset()
    {
        Money = 0;
        WillValue = string.Empty;
        ReplacePayCoin = 0;
        Time = string.Empty;
        RemainTime = string.Empty;
        SpeedUpCoin = 0;
        Tip = string.Empty;

        // Both action buttons start hidden; a caller must turn on SpeedUpVisible or
        // ReplacePayVisible explicitly.
        SpeedUpVisible = false;
        ReplacePayVisible = false;
    }
}
