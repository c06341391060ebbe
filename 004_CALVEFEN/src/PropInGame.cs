/*
 * Holds the display state of a prop as an EZData Context: icon and corner-mark paths, a count
 * string, and visible, enabled, checked and check-type flags. Each value sits in a readonly
 * Property<T> exposed through a getter. A plain property of the same name forwards reads and
 * writes to GetValue and SetValue, so code and holders of the Property objects share one value.
 */
using UnityEngine;
using EZData;

public class PropInGame : Context
{
    #region 图标地址
    /// <summary>
    /// 道具图标地址
    /// </summary>
    private readonly Property<string> _privatePropIconProperty = new Property<string>();
    public Property<string> PropIconProperty
    {
        get { return this._privatePropIconProperty; }
    }
    public string PropIcon
    {
        get
        {
            return this.PropIconProperty.GetValue();
        }
        set
        {
            this.PropIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// 道具右下角标识图标地址
    /// </summary>
    private readonly Property<string> _privateMarkIconProperty = new Property<string>();
    /// <summary>
    /// This is kept as a path string like PropIcon; nothing in this class loads the image.
    /// </summary>
    public Property<string> MarkIconProperty
    {
        get { return this._privateMarkIconProperty; }
    }
    public string MarkIcon
    {
        get
        {
            return this.MarkIconProperty.GetValue();
        }
        set
        {
            this.MarkIconProperty.SetValue(value);
        }
    }

    #endregion

    #region 数量
    /// <summary>
    /// 道具数量（道具右下角）
    /// </summary>
    private readonly Property<string> _privatePropCountProperty = new Property<string>(null);
    /// <summary>
    /// This starts explicitly as null rather than an empty string, and the count is held as text,
    /// so a number must be converted to a string before it is set.
    /// </summary>
    public Property<string> PropCountProperty
    {
        get { return this._privatePropCountProperty; }
    }
    public string PropCount
    {
        get
        {
            return this.PropCountProperty.GetValue();
        }
        set
        {
            this.PropCountProperty.SetValue(value);
        }
    }								
    #endregion

    #region 可见性
    /// <summary>
    /// 可见
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>(false);
    /// <summary>
    /// This starts false and stays so until a caller sets it.
    /// </summary>
    public Property<bool> VisibleProperty
    {
        get { return this._privateVisibleProperty; }
    }
    public bool Visible
    {
        get
        {
            return this.VisibleProperty.GetValue();
        }
        set
        {
            this.VisibleProperty.SetValue(value);
        }
    }
    #endregion

    #region 使能
    /// <summary>
    /// 使能
    /// </summary>
    private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
    /// <summary>
    /// Unlike the other flags, no initial value is passed here, so it starts with whatever the
    /// parameterless Property constructor gives.
    /// </summary>
    public Property<bool> EnabledProperty
    {
        get { return this._privateEnabledProperty; }
    }
    public bool Enabled
    {
        get
        {
            return this.EnabledProperty.GetValue();
        }
        set
        {
            this.EnabledProperty.SetValue(value);
        }
    }
    #endregion


    #region 可选
    /// <summary>
    /// 可选
    /// </summary>
    private readonly Property<bool> _privateCheckedProperty = new Property<bool>(false);
    public Property<bool> CheckedProperty
    {
        get { return this._privateCheckedProperty; }
    }
    public bool Checked
    {
        get
        {
            return this.CheckedProperty.GetValue();
        }
        set
        {
            this.CheckedProperty.SetValue(value);
        }
    }
    #endregion

    //类型
    #region 可选
    /// <summary>
    /// CheckedType类型?选中or未选中
    /// </summary>
    private readonly Property<bool> _privateIsCheckedTypeProperty = new Property<bool>(true);
    /// <summary>
    /// This starts true while Checked starts false. The two flags are stored separately, and
    /// nothing here keeps them in step.
    /// </summary>
    public Property<bool> IsCheckedTypeProperty
    {
        get { return this._privateIsCheckedTypeProperty; }
    }
    public bool IsCheckedType
    {
        get
        {
            return this.IsCheckedTypeProperty.GetValue();
        }
        set
        {
            this.IsCheckedTypeProperty.SetValue(value);
        }
    }
    #endregion
}
