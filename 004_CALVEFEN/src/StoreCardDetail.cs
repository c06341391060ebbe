/*
 * Data-binding context for a store card's detail view, holding only a visibility flag and a
 * description string in EZData properties; the value accessors read and write through those
 * properties.
 */
using UnityEngine;
using EZData;

public class StoreCardDetail : EZData.Context {

    /// <summary>
    /// Running Reset here gives a fresh instance the same state, visible with empty text, that a
    /// reused one gets.
    /// </summary>
    public StoreCardDetail() {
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

    public void Reset() {
        Visible = true;
        Description = string.Empty;
    }
}
