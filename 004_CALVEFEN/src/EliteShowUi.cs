/*
 * Stores the content text, title text and icon texture shown by a panel, as an EZData Context. For
 * each value, a readonly Property<T> field is exposed through a getter, and a plain property of
 * the same name reads and writes through GetValue and SetValue.
 */
using UnityEngine;
using EZData;


public class EliteShowUi: Context
{
    /// <summary>
    /// 内容
    /// </summary>
    private readonly Property<string> _privateContentProperty = new Property<string>();
    /// <summary>
    /// The field is readonly, so this getter returns one Property instance for the object's whole
    /// lifetime, and anything holding it sees later Content changes.
    /// </summary>
    public Property<string> ContentProperty
    {
        get { return this._privateContentProperty; }
    }
    public string Content
    {
        get
        {
            return this.ContentProperty.GetValue();
        }
        set
        {
            this.ContentProperty.SetValue(value);
        }
    }

    /// <summary>
    /// 标题
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }
    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// 图标
    /// </summary>
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    public Property<Texture2D> IconProperty
    {
        get { return this._privateIconProperty; }
    }
    public Texture2D Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }
}
