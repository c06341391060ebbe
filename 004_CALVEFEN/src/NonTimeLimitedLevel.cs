/*
 * Base for untimed levels. GameTime reports the time used so far, and after the base setup
 * Initialize throws an ArgumentException when m_refFinishTime is 0 or less.
 */
using System;
using UnityEngine;

/// <summary>
/// 不限时关卡的基类：游戏时间为已用时间。
/// </summary>
public abstract class NonTimeLimitedLevel : Level
{
    #region 我方属性
    /// <summary>
    /// 参考完成时间，必须大于0。
    /// </summary>
    public int m_refFinishTime;
    #endregion

    public override void Initialize()
    {
        base.Initialize();

        if (m_refFinishTime <= 0)
        {
            throw new System.ArgumentException("'Ref Finish Time' of level <= 0");
        }
    }

    /// <summary>
    /// 已用时间。
    /// </summary>
    public override float GameTime
    {
        get
        {
            return UsedTime;
        }
    }
}
