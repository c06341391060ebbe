using EZData;
using UnityEngine;
using CALVEFEN;

/// <summary>
/// The tip a game mode shows on its first play: its name, pictures and text from the mode tutorial
/// config. UIHelper brings the tip up after a delay.
/// </summary>
public class ModeTutorialContext : Context
{
    private ViewModelInGame m_viewModel;

    public ModeTutorialContext(ViewModelInGame viewModel)
    {
        m_viewModel = viewModel;
    }

    /// <summary>
    /// While set, UIHelper shows the tutorial tip after a delay.
    /// </summary>
    public bool bShowTipdelay;

    /// <summary>
    /// The first play of a mode that has a tip fills the tip, records the mode in the profile and
    /// has UIHelper show it; later plays of the mode show none.
    /// </summary>
    public void ShowTip(LevelMode mode)
    {
        ModeTutorialConfigItem item = GameApp.Instance.ModeTutorialConfig.Find(mode.ToString());
        ModeTutorialSaveData shown = GameApp.Instance.Profile.ModeTutorials;
        if (item == null || shown.Modes.Contains(item.Mode))
        {
            return;
        }
        shown.Modes.Add(item.Mode);
        Name = item.SName;
        Tip = item.Tip;
        HeadImage = Resources.Load(item.HeadImage, typeof(Texture2D)) as Texture2D;
        ContentImage = Resources.Load(item.ContentImage, typeof(Texture2D)) as Texture2D;
        bShowTipdelay = true;
    }

    /// <summary>
    /// Closes the tip that UIHelper brought up.
    /// </summary>
    public void OnBtnClose()
    {
        m_viewModel.View.GetComponent<UIHelper>().TutorialTip.SetActive(false);
    }

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }

    public string Tip
    {
        get { return TipProperty.GetValue(); }
        set { TipProperty.SetValue(value); }
    }

    public Property<Texture2D> HeadImageProperty
    {
        get { return _privateHeadImageProperty; }
    }

    public Texture2D HeadImage
    {
        get { return HeadImageProperty.GetValue(); }
        set { HeadImageProperty.SetValue(value); }
    }

    public Property<Texture2D> ContentImageProperty
    {
        get { return _privateContentImageProperty; }
    }

    public Texture2D ContentImage
    {
        get { return ContentImageProperty.GetValue(); }
        set { ContentImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateTipProperty = new Property<string>();
    private readonly Property<Texture2D> _privateHeadImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateContentImageProperty = new Property<Texture2D>();
}
