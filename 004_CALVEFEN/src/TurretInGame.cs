/*
 * Holds the display state of a turret entry as an EZData Context: type id, icon path, energy cost
 * text, three cooldown values and three flags. Each value sits in a readonly Property<T> behind a
 * getter, with a plain property of the same name forwarding to GetValue and SetValue. Reset
 * returns all nine values to a fixed start state.
 */
using UnityEngine;
using EZData;


public class TurretInGame : Context
{
    #region  类型id
    /// <summary>
    /// 类型id
    /// </summary>
    private readonly Property<int> _privateTypeIdProperty = new Property<int>();
    public Property<int> TypeIdProperty
    {
        get { return this._privateTypeIdProperty; }
    }
    /// <summary>
    /// This is an int with no initial value passed; Reset sets it to 0.
    /// </summary>
    public int TypeId
    {
        get
        {
            return this.TypeIdProperty.GetValue();
        }
        set
        {
            this.TypeIdProperty.SetValue(value);
        }
    }

    #endregion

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
    #endregion

    #region  消耗能量
    /// <summary>
    /// 显示消耗能量
    /// </summary>
    private readonly Property<string> _privateCostEnegryProperty = new Property<string>();
    public Property<string> CostEnegryProperty
    {
        get { return this._privateCostEnegryProperty; }
    }
    /// <summary>
    /// This is held as display text rather than a number, so Reset clears it to an empty string
    /// instead of zero.
    /// </summary>
    public string CostEnegry
    {
        get
        {
            return this.CostEnegryProperty.GetValue();
        }
        set
        {
            this.CostEnegryProperty.SetValue(value);
        }
    }
    #endregion
        
    #region 冷却时间
    /// <summary>
    /// 冷却时间
    /// </summary>
    private readonly Property<float> _privatecdProperty = new Property<float>();
    public Property<float> cdProperty
    {
        get { return this._privatecdProperty; }
    }
    /// <summary>
    /// cd, cdMax and cdPercent are independent Property values. Setting cd does not update
    /// cdPercent, so a caller that changes one must set the others itself.
    /// </summary>
    public float cd
    {
        get
        {
            return this.cdProperty.GetValue();
        }
        set
        {
            this.cdProperty.SetValue(value);
        }
    }
    #endregion

    #region  总冷却时间
    /// <summary>
    /// 总冷却时间
    /// </summary>
    private readonly Property<float> _privatecdMaxProperty = new Property<float>();
    public Property<float> cdMaxProperty
    {
        get { return this._privatecdMaxProperty; }
    }
    public float cdMax
    {
        get
        {
            return this.cdMaxProperty.GetValue();
        }
        set
        {
            this.cdMaxProperty.SetValue(value);
        }
    }
    #endregion  

    ///  <summary>
    ///  冷却时间百分比
    ///  </summary>
    private readonly Property<float> _privatecdPercentProperty = new Property<float>();
    public Property<float> cdPercentProperty
    {
        get { return this._privatecdPercentProperty; }
    }
    public float cdPercent
    {
        get
        {
            return this.cdPercentProperty.GetValue();
        }
        set
        {
            this.cdPercentProperty.SetValue(value);
        }
    }

    #region 是否不满足使用 bool bEnergy
    /// <summary>
    /// bEnergy
    /// </summary>
    private readonly Property<bool> _privatebEnergyProperty = new Property<bool>();
    /// <summary>
    /// bEnergy, bSelect and bEnergyGet are separate flags with no initial value passed, and Reset
    /// puts all three back to false.
    /// </summary>
    public Property<bool> bEnergyProperty
    {
        get { return this._privatebEnergyProperty; }
    }
    public bool bEnergy
    {
        get
        {
            return this.bEnergyProperty.GetValue();
        }
        set
        {
            this.bEnergyProperty.SetValue(value);
        }
    }
    #endregion

    #region 是否选中
    private readonly Property<bool> _privatebSelectProperty = new Property<bool>();
    public Property<bool> bSelectProperty
    {
        get { return this._privatebSelectProperty; }
    }
    public bool bSelect
    {
        get
        {
            return this.bSelectProperty.GetValue();
        }
        set
        {
            this.bSelectProperty.SetValue(value);
        }
    }
    #endregion
    
    #region 能量不够的提示
    private readonly Property<bool> _privatebEnergyGetProperty = new Property<bool>();
    public Property<bool> bEnergyGetProperty
    {
        get { return this._privatebEnergyGetProperty; }
    }

    public bool bEnergyGet
    {
        get
        {
            return this.bEnergyGetProperty.GetValue();
        }
        set
        {
            this.bEnergyGetProperty.SetValue(value);
        }
    }
    #endregion


    //重置
    public void Reset(){
        // Every Property is reset in place rather than the object being replaced, so existing
        // references to the readonly Property fields still work after a reset.
        cdPercent = 0f;
        // cdMax goes to 1 rather than 0, so it stays nonzero. With cd and cdPercent at 0, the
        // three agree, since 0 divided by 1 is 0.
        cdMax = 1f;
        cd = 0f;
        TypeId = 0;
        // Text values clear to string.Empty rather than null, unlike PropInGame.PropCount, whose
        // initial value is null.
        PropIcon=string.Empty;
        CostEnegry = string.Empty;
        bEnergy = false;
        bSelect = false;
        bEnergyGet = false;
    }
}
