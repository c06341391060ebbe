/*
 * Data-binding context behind a store gun's detail view. It holds a visibility flag, a collection
 * of ItemProperty rows, and three strings for a lucky-attribute name, rate and description. Each
 * is wrapped in an EZData property exposed both as the property object and as a plain value
 * accessor. The constructor runs Reset, so new and reused instances share one starting state.
 */
using UnityEngine;
using EZData;

public class StoreGunDetail : EZData.Context {

    public StoreGunDetail() {
        Reset();
    }

    #region Field
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public EZData.Property<bool> VisibleProperty {
            get { return _privateVisibleProperty; }
    }
    public bool Visible {
        get {
            return VisibleProperty.GetValue();
        }
        set {
            VisibleProperty.SetValue(value);
        }
    }

    private readonly Collection<ItemProperty> _privateItemPropterty = new Collection<ItemProperty>();
    public EZData.Collection<ItemProperty> Proptertys {
        get { return _privateItemPropterty; }
    }

    private readonly Property<string> _privateLuckyNameProperty = new Property<string>();
    public EZData.Property<string> LuckyNameProperty {
        get { return _privateLuckyNameProperty; }
    }
    public string LuckyName {
        get {
            return LuckyNameProperty.GetValue();
        }
        set {
            LuckyNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The rate is kept as text, so any number formatting happens before it is assigned.
    /// </summary>
    private readonly Property<string> _privateLuckyRateProperty = new Property<string>();
    public EZData.Property<string> LuckyRateProperty {
        get { return _privateLuckyRateProperty; }
    }
    public string LuckyRate {
        get {
            return LuckyRateProperty.GetValue();
        }
        set {
            LuckyRateProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateLuckyDescProperty = new Property<string>();
    public EZData.Property<string> LuckyDescProperty {
        get { return _privateLuckyDescProperty; }
    }
    public string LuckyDesc {
        get {
            return LuckyDescProperty.GetValue();
        }
        set {
            LuckyDescProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Empties the row collection in place instead of replacing it, so anything holding the
    /// Proptertys instance keeps seeing the same object.
    /// </summary>
    public void Reset() {
        Visible = true;
        Proptertys.Clear();
        LuckyName = string.Empty;
        LuckyRate = string.Empty;
        LuckyDesc = string.Empty;
    }
}
