/*
 * Data-binding context for one item slot, built from EZData properties. Each value lives in a
 * readonly Property<T> field and is exposed twice: as the Property object, which bindings attach
 * to, and as a plain C# property whose setter and getter call SetValue and GetValue on that same
 * object. Nothing is stored outside these Property objects, so code and bindings always see one
 * value. The class does no formatting or checking of its own; whoever fills the slot supplies
 * finished strings and flags.
 */
using EZData;
using UnityEngine;

/// <summary>
/// One slot of the store, warehouse or PVP weapon list.
/// </summary>
public class ItemInfo : Context
{
    /// <summary>
    /// Readonly, so the Property object is created once per slot and never replaced; a binding made
    /// to VisibleProperty keeps working for the slot's whole life while only its value changes.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// Bindings take this Property object; code usually goes through Visible below.
    /// </summary>
    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }
    /// <summary>
    /// Both accessors go through VisibleProperty, so a value set here is the one bindings read, and
    /// one set through a binding is what this getter returns.
    /// </summary>
    public bool Visible
    {
        set { this.VisibleProperty.SetValue(value); }
        get { return this.VisibleProperty.GetValue(); }
    }

    /// <summary>
    /// Same pattern as Visible: one readonly Property per value, with a plain accessor over it.
    /// </summary>
    private readonly Property<bool> _privateCheckedProperty = new Property<bool>();
    public Property<bool> CheckedProperty
    {
        get { return _privateCheckedProperty; }
    }
    public bool Checked
    {
        set { this.CheckedProperty.SetValue(value); }
        get { return this.CheckedProperty.GetValue(); }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        set { this.NameProperty.SetValue(value); }
        get { return this.NameProperty.GetValue(); }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public string Icon
    {
        set { this.IconProperty.SetValue(value); }
        get { return this.IconProperty.GetValue(); }
    }

    /// <summary>
    /// Money is a string, so the price arrives already formatted; this class does no number
    /// formatting.
    /// </summary>
    private readonly Property<string> _privateMoneyProperty = new Property<string>();
    public Property<string> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }
    public string Money
    {
        set { this.MoneyProperty.SetValue(value); }
        get { return this.MoneyProperty.GetValue(); }
    }

    private readonly Property<string> _privateMoneyIconProperty = new Property<string>();
    public Property<string> MoneyIconProperty
    {
        get { return _privateMoneyIconProperty; }
    }
    public string MoneyIcon
    {
        set { this.MoneyIconProperty.SetValue(value); }
        get { return this.MoneyIconProperty.GetValue(); }
    }

    /// <summary>
    /// Color is a struct, so the MoneyColor getter returns a copy; to change one channel, read it,
    /// change the copy and set the whole Color back.
    /// </summary>
    private readonly Property<Color> _privateMoneyColorProperty = new Property<Color>();
    public Property<Color> MoneyColorProperty
    {
        get { return _privateMoneyColorProperty; }
    }
    public Color MoneyColor
    {
        set { this.MoneyColorProperty.SetValue(value); }
        get { return this.MoneyColorProperty.GetValue(); }
    }

    /// <summary>
    /// The required level is kept as text, like Money, and is not compared with anything here.
    /// </summary>
    private readonly Property<string> _privateReqLvlProperty = new Property<string>();
    public Property<string> ReqLvlProperty
    {
        get { return _privateReqLvlProperty; }
    }
    public string ReqLvl
    {
        set { this.ReqLvlProperty.SetValue(value); }
        get { return this.ReqLvlProperty.GetValue(); }
    }

    private readonly Property<bool> _privateOwnedFlagProperty = new Property<bool>();
    public Property<bool> OwnedFlagProperty
    {
        get { return _privateOwnedFlagProperty; }
    }
    public bool OwnedFlag
    {
        set { this.OwnedFlagProperty.SetValue(value); }
        get { return this.OwnedFlagProperty.GetValue(); }
    }

    private readonly Property<bool> _privateLockedFlagProperty = new Property<bool>();
    public Property<bool> LockedFlagProperty
    {
        get { return _privateLockedFlagProperty; }
    }
    public bool LockedFlag
    {
        set { this.LockedFlagProperty.SetValue(value); }
        get { return this.LockedFlagProperty.GetValue(); }
    }

    private readonly Property<bool> _privateRecommendVisibleProperty = new Property<bool>();
    public Property<bool> RecommendVisibleProperty
    {
        get { return _privateRecommendVisibleProperty; }
    }
    public bool RecommendVisible
    {
        set { this.RecommendVisibleProperty.SetValue(value); }
        get { return this.RecommendVisibleProperty.GetValue(); }
    }

    private readonly Property<string> _privateWeaponTypeIconProperty = new Property<string>();
    public Property<string> WeaponTypeIconProperty
    {
        get { return _privateWeaponTypeIconProperty; }
    }
    public string WeaponTypeIcon
    {
        set { this.WeaponTypeIconProperty.SetValue(value); }
        get { return this.WeaponTypeIconProperty.GetValue(); }
    }

    /// <summary>
    /// Rank is the one float value in the slot; the class puts no range on it.
    /// </summary>
    private readonly Property<float> _privateRankProperty = new Property<float>();
    public Property<float> RankProperty
    {
        get { return _privateRankProperty; }
    }
    public float Rank
    {
        set { this.RankProperty.SetValue(value); }
        get { return this.RankProperty.GetValue(); }
    }

    /// <summary>
    /// The count is text as well, so any number formatting happens where the slot is filled.
    /// </summary>
    private readonly Property<string> _privateItemCountProperty = new Property<string>();
    public Property<string> ItemCountProperty
    {
        get { return _privateItemCountProperty; }
    }
    public string ItemCount
    {
        set { this.ItemCountProperty.SetValue(value); }
        get { return this.ItemCountProperty.GetValue(); }
    }

    private readonly Property<bool> _privateCanUpgradeVisibleProperty = new Property<bool>();
    public Property<bool> CanUpgradeVisibleProperty
    {
        get { return _privateCanUpgradeVisibleProperty; }
    }
    public bool CanUpgradeVisible
    {
        set { this.CanUpgradeVisibleProperty.SetValue(value); }
        get { return this.CanUpgradeVisibleProperty.GetValue(); }
    }
}
