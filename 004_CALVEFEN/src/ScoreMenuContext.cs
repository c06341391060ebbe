/*
 * Holds the score screen's three star sprite names as bindable strings, one property per star.
 * Each is a private Property<string> read and written through its plain property. The constructor
 * ignores its view model.
 */
using EZData;

public class ScoreMenuContext : Context
{
    public ScoreMenuContext(ViewModel viewModel)
    {
    }

    /// <summary>
    /// Holds a sprite name, not an image, so whoever sets it picks each star's look by name.
    /// </summary>
    private readonly Property<string> _privateStarSprite1Property = new Property<string>();
    public Property<string> StarSprite1Property
    {
        get { return _privateStarSprite1Property; }
    }
    public string StarSprite1
    {
        set { this.StarSprite1Property.SetValue(value); }
        get { return this.StarSprite1Property.GetValue(); }
    }

    private readonly Property<string> _privateStarSprite2Property = new Property<string>();
    public Property<string> StarSprite2Property
    {
        get { return _privateStarSprite2Property; }
    }
    public string StarSprite2
    {
        set { this.StarSprite2Property.SetValue(value); }
        get { return this.StarSprite2Property.GetValue(); }
    }

    /// <summary>
    /// The stars are separate properties, not a list, so another star would need its own property
    /// and binding.
    /// </summary>
    private readonly Property<string> _privateStarSprite3Property = new Property<string>();
    public Property<string> StarSprite3Property
    {
        get { return _privateStarSprite3Property; }
    }
    public string StarSprite3
    {
        set { this.StarSprite3Property.SetValue(value); }
        get { return this.StarSprite3Property.GetValue(); }
    }
}
