using EZData;

/// <summary>
/// The store's detail pane for the selected goods: its name, the gun model's angle, four
/// property slots and a description.
/// </summary>
public class StoreItemDetail : Context
{
    private readonly Collection<StoreItemPropertyNew> _privatePropertyData = new Collection<StoreItemPropertyNew>(4, false);
    public Collection<StoreItemPropertyNew> PropertyData
    {
        get { return _privatePropertyData; }
    }

    private readonly Property<string> _privatelocNameProperty = new Property<string>();
    public Property<string> locNameProperty
    {
        get { return _privatelocNameProperty; }
    }
    public string locName
    {
        set { this.locNameProperty.SetValue(value); }
        get { return this.locNameProperty.GetValue(); }
    }

    private readonly Property<float> _privateGunRotationProperty = new Property<float>();
    public Property<float> GunRotationProperty
    {
        get { return _privateGunRotationProperty; }
    }
    public float GunRotation
    {
        set { this.GunRotationProperty.SetValue(value); }
        get { return this.GunRotationProperty.GetValue(); }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        set { this.DescriptionProperty.SetValue(value); }
        get { return this.DescriptionProperty.GetValue(); }
    }

    /// <summary>
    /// Clears the name, angle and description. StoreMenu resets the property slots itself.
    /// </summary>
    public void Reset()
    {
        locName = string.Empty;
        GunRotation = 0f;
        Description = string.Empty;
    }
}
