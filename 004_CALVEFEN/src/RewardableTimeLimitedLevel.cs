/*
 * Base for timed levels whose clock can grow. UnregisterActor adds a dead enemy's m_awardTime to
 * m_additionalTime when CanRewardTime allows it, and subclasses narrow that check.
 */
using UnityEngine;

/// <summary>
/// 可通过击杀敌人获得额外时间的限时关卡基类。
/// </summary>
public abstract class RewardableTimeLimitedLevel : TimeLimitedLevel
{
    /// <summary>
    /// 击杀奖励或惩罚累计的额外时间。
    /// </summary>
    protected int m_additionalTime;

    #region 属性
    /// <summary>
    /// 剩余时间=限时+额外时间-已用时间，最小为0。
    /// </summary>
    public override float GameTime
    {
        get
        {
            float t = m_timeLimit + m_additionalTime - UsedTime;
            // Example: a limit of 60, 10 extra and 75 used gives -5, which is reported as 0.
            return t < 0 ? 0 : t;
        }
    }
    #endregion

    /// <summary>
    /// 击杀敌人时按条件奖励时间
    /// </summary>
    public override void UnregisterActor(Actor actor)
    {
        base.UnregisterActor(actor);

        // 击杀敌人得到额外的游戏时间
        Enemy enemy = actor as Enemy;
        if (enemy && enemy.IsDied && CanRewardTime(enemy))
        {
            m_additionalTime += enemy.m_awardTime;
        }
    }

    /// <summary>
    /// 敌人被击杀时是否奖励时间
    /// </summary>
    public virtual bool CanRewardTime(Enemy enemy)
    {
        // Subclasses combine their own rule with this one using a logical AND, so a zero or
        // negative m_awardTime is never added.
        return enemy.m_awardTime > 0;
    }
}
