/*
 * Bound data for the dialogue panel: a background texture, a tip visibility flag and the current
 * content text, each a plain Property wrapper with no logic. OnShow opens or closes the panel
 * window. OnHandle forwards input to the dialogue that LdManager currently holds.
 */
using EZData;
using UnityEngine;

public class TalkUI : EZData.Context
{
    private readonly Property<Texture2D> _privateBgProperty = new Property<Texture2D>();
    public Property<Texture2D> BgProperty
    {
        get { return _privateBgProperty; }
    }

    public Texture2D Bg
    {
        get { return BgProperty.GetValue(); }
        set { BgProperty.SetValue(value); }
    }
    private readonly Property<bool> _privateTipShowProperty = new Property<bool>();
    public Property<bool> TipShowProperty
    {
        get { return _privateTipShowProperty; }
    }

    public bool TipShow
    {
        get { return TipShowProperty.GetValue(); }
        set { TipShowProperty.SetValue(value); }
    }
    private readonly Property<string> _privateContentProperty = new Property<string>();
    public Property<string> ContentProperty
    {
        get { return _privateContentProperty; }
    }

    public string Content
    {
        get { return ContentProperty.GetValue(); }
        set { ContentProperty.SetValue(value); }
    }

    public TalkUI(ViewModelInGame viewModel)
    {
    }

    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-Talk", null);           //显示对白界面
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-Talk", null, false);
        }
    }

    /// <summary>
    /// With no dialogue held by LdManager, the call is ignored, so input can arrive before or after
    /// a dialogue without effect.
    /// </summary>
    public void OnHandle()
    {
        if (LdManager.Instance.Dialogue != null)
        {
            LdManager.Instance.Dialogue.OnHandle();
        }
    }
}
