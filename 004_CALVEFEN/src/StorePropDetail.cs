/*
 * Data-binding context for a store prop's detail view: visibility, a collection of ItemProperty
 * rows, a separate integer count and a description, each wrapped in an EZData property with a
 * value accessor. The constructor calls Reset to set the starting state.
 */
using UnityEngine;
using EZData;

public class StorePropDetail : EZData.Context {

    public StorePropDetail() {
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

    /// <summary>
    /// Held apart from Proptertys and never derived from it, so whoever fills the rows must set it
    /// as well.
    /// </summary>
    private readonly Property<int> _privatePropertyCountProperty = new Property<int>();
    public EZData.Property<int> PropertyCountProperty {
        get { return _privatePropertyCountProperty; }
    }
    public int PropertyCount {
        get {
            return PropertyCountProperty.GetValue();
        }
        set {
            PropertyCountProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public EZData.Property<string> DescriptionProperty {
        get { return _privateDescriptionProperty; }
    }
    public string Description {
        get {
            return DescriptionProperty.GetValue();
        }
        set {
            DescriptionProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Leaves PropertyCount untouched, so it keeps its last assigned value across resets.
    /// </summary>
    public void Reset() {
        Visible = true;
        Proptertys.Clear();
        Description = string.Empty;
    }
}
