using EZData;

public class CCasinoMenuContext : Context
{
    /// <summary>
    /// The activity state from the server; it may come before the menus exist, so a new context
    /// starts from it.
    /// </summary>
    public static bool m_bActiveOpen = false;

    public CCasinoMenuContext(ViewModel viewModel)
    {
        bActiveOpen = m_bActiveOpen;
    }

    private readonly Property<bool> _privatebActiveOpenProperty = new Property<bool>();
    public Property<bool> bActiveOpenProperty
    {
        get { return _privatebActiveOpenProperty; }
    }
    public bool bActiveOpen
    {
        set { this.bActiveOpenProperty.SetValue(value); }
        get { return this.bActiveOpenProperty.GetValue(); }
    }

    private readonly Property<bool> _privatebActiveCompleteProperty = new Property<bool>();
    public Property<bool> bActiveCompleteProperty
    {
        get { return _privatebActiveCompleteProperty; }
    }
    public bool bActiveComplete
    {
        set { this.bActiveCompleteProperty.SetValue(value); }
        get { return this.bActiveCompleteProperty.GetValue(); }
    }
}
