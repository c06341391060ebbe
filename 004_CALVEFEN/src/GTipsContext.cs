using EZData;

/// <summary>
/// Data context of the level-up, item-unlock and function-unlock tips that GTipsMenu shows.
/// </summary>
public class GTipsContext : Context
{
    /// <summary>
    /// One row of the level-up window.
    /// </summary>
    public class LevUpTip : Context
    {
        private readonly Property<string> _privateTextProperty = new Property<string>();
        public Property<string> TextProperty
        {
            get { return _privateTextProperty; }
        }
        public string Text
        {
            set { this.TextProperty.SetValue(value); }
            get { return this.TextProperty.GetValue(); }
        }

        private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        public Property<bool> VisibleProperty
        {
            get { return _privateVisibleProperty; }
        }
        public bool Visible
        {
            set { this.VisibleProperty.SetValue(value); }
            get { return this.VisibleProperty.GetValue(); }
        }
    }

    /// <summary>
    /// The level-up window's rows: the old values in rows 0-3 and the new values in rows 4-7.
    /// Rows start hidden; GTipsMenu reveals them.
    /// </summary>
    public class LevUpTips : Context
    {
        /// <summary>
        /// Sized for eight rows, matching indices 0 to 7 used by the methods below.
        /// </summary>
        private readonly Collection<LevUpTip> _privateRows = new Collection<LevUpTip>(8, false);
        public Collection<LevUpTip> Rows
        {
            get { return _privateRows; }
        }

        /// <summary>
        /// The index addresses a row directly: 0 to 3 for old values, 4 to 7 for new ones.
        /// </summary>
        public void SetVisible(int index, bool visible)
        {
            Rows.GetItem(index).Visible = visible;
        }

        public void SetText(int index, string text)
        {
            Rows.GetItem(index).Text = text;
        }

        public bool Visible(int index)
        {
            return Rows.GetItem(index).Visible;
        }
    }

    public GTipsContext(ViewModel viewModel)
    {
    }

    /// <summary>
    /// Readonly and created with the context; reset rows by setting them rather than replacing the
    /// list.
    /// </summary>
    private readonly LevUpTips _privateLevUpTipList = new LevUpTips();
    public LevUpTips LevUpTipList
    {
        get { return _privateLevUpTipList; }
    }

    /// <summary>
    /// Starts empty; nothing here limits how many entries it holds.
    /// </summary>
    private readonly Collection<TipsItemInfo> _privateTipsInventory = new Collection<TipsItemInfo>();
    public Collection<TipsItemInfo> TipsInventory
    {
        get { return _privateTipsInventory; }
    }

    private readonly Property<string> _privateTipsTitleProperty = new Property<string>();
    public Property<string> TipsTitleProperty
    {
        get { return _privateTipsTitleProperty; }
    }
    public string TipsTitle
    {
        set { this.TipsTitleProperty.SetValue(value); }
        get { return this.TipsTitleProperty.GetValue(); }
    }

    private readonly Property<string> _privateTipsProperty = new Property<string>();
    public Property<string> TipsProperty
    {
        get { return _privateTipsProperty; }
    }
    public string Tips
    {
        set { this.TipsProperty.SetValue(value); }
        get { return this.TipsProperty.GetValue(); }
    }

    private readonly Property<string> _privateTips1Property = new Property<string>();
    public Property<string> Tips1Property
    {
        get { return _privateTips1Property; }
    }
    public string Tips1
    {
        set { this.Tips1Property.SetValue(value); }
        get { return this.Tips1Property.GetValue(); }
    }

    private readonly Property<string> _privateTips2Property = new Property<string>();
    public Property<string> Tips2Property
    {
        get { return _privateTips2Property; }
    }
    public string Tips2
    {
        set { this.Tips2Property.SetValue(value); }
        get { return this.Tips2Property.GetValue(); }
    }

    private readonly Property<string> _privateFuncIconProperty = new Property<string>();
    public Property<string> FuncIconProperty
    {
        get { return _privateFuncIconProperty; }
    }
    public string FuncIcon
    {
        set { this.FuncIconProperty.SetValue(value); }
        get { return this.FuncIconProperty.GetValue(); }
    }

    /// <summary>
    /// MainVisible, SeeVisible, SeeMVisible and ShopVisible are independent flags; nothing here
    /// keeps only one of them set.
    /// </summary>
    private readonly Property<bool> _privateMainVisibleProperty = new Property<bool>();
    public Property<bool> MainVisibleProperty
    {
        get { return _privateMainVisibleProperty; }
    }
    public bool MainVisible
    {
        set { this.MainVisibleProperty.SetValue(value); }
        get { return this.MainVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateSeeVisibleProperty = new Property<bool>();
    public Property<bool> SeeVisibleProperty
    {
        get { return _privateSeeVisibleProperty; }
    }
    public bool SeeVisible
    {
        set { this.SeeVisibleProperty.SetValue(value); }
        get { return this.SeeVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateSeeMVisibleProperty = new Property<bool>();
    public Property<bool> SeeMVisibleProperty
    {
        get { return _privateSeeMVisibleProperty; }
    }
    public bool SeeMVisible
    {
        set { this.SeeMVisibleProperty.SetValue(value); }
        get { return this.SeeMVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateShopVisibleProperty = new Property<bool>();
    public Property<bool> ShopVisibleProperty
    {
        get { return _privateShopVisibleProperty; }
    }
    public bool ShopVisible
    {
        set { this.ShopVisibleProperty.SetValue(value); }
        get { return this.ShopVisibleProperty.GetValue(); }
    }
}
