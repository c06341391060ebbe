/*
 * Data-binding contexts for an in-game wave gift window. WaveGiftInfo holds one gift's image name
 * and count, and WaveGiftInGameUi holds a collection of those plus a text value. Each plain
 * property reads and writes through an EZData.Property object rather than a field of its own. The
 * window is shown or hidden by name through GameUIAPI.
 */
using UnityEngine;

public class WaveGiftInfo : EZData.Context
{
    public EZData.Property<string> GiftImageProperty
    {
        get { return _privateGiftImageProperty; }
    }

    public string GiftImage
    {
        get { return GiftImageProperty.GetValue(); }
        set { GiftImageProperty.SetValue(value); }
    }

    public EZData.Property<int> GiftCountProperty
    {
        get { return _privateGiftCountProperty; }
    }

    public int GiftCount
    {
        get { return GiftCountProperty.GetValue(); }
        set { GiftCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Readonly and created once, so GiftImageProperty always returns the same property object for
    /// this instance.
    /// </summary>
    private readonly EZData.Property<string> _privateGiftImageProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateGiftCountProperty = new EZData.Property<int>();
}

public class WaveGiftInGameUi : EZData.Context
{
    /// <summary>
    /// WaveGift returns this same readonly instance, so callers change its items rather than
    /// replacing the collection.
    /// </summary>
    public readonly EZData.Collection<WaveGiftInfo> _privateWaveGift = new EZData.Collection<WaveGiftInfo>(false);

    public EZData.Collection<WaveGiftInfo> WaveGift
    {
        get { return _privateWaveGift; }
    }

    public EZData.Property<string> GiftTextProperty
    {
        get { return _privateGiftTextProperty; }
    }

    public string GiftText
    {
        get { return GiftTextProperty.GetValue(); }
        set { GiftTextProperty.SetValue(value); }
    }

    //显示UI
    public void OnShow(bool bShow)
    {
        // Both trailing flags follow bShow: true, true when showing and false, false when hiding.
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-WaveGiftinGame", null, true, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-WaveGiftinGame", null, false, false);
        }
    }

    //关闭UI
    public void BtnClose()
    {
        // Closing reuses the hide branch of OnShow.
        OnShow(false);
    }

    private readonly EZData.Property<string> _privateGiftTextProperty = new EZData.Property<string>();
}
