/*
 * Runs an untimed defence. EvaluateGameResult wins once no spawners remain. It loses when the
 * protected targets are missing, all dead or a critical one was lost, or when the player dies.
 * UnregisterActor latches m_lostCriticalTarget the first time a Target with m_critical leaves.
 * RemainderEnemies shows the spawner total only while it stays within m_showRemainderEnemies.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 防卫混合模式：关卡不限时。
/// 玩家胜利条件：关卡的敌人生成点(Spawner)全部清空。
/// 玩家失败条件：玩家死亡、玩家保护的目标全部被击毁或核心目标被击毁。
/// </summary>
public class Level_Defense : NonTimeLimitedLevel
{
    #region 我方属性
    /// <summary>
    /// 记录是否丢失核心目标，用于失败判定。
    /// </summary>
    private bool m_lostCriticalTarget = false;

    /// <summary>
    /// 剩余敌人数量不超过该值时才显示具体数量
    /// </summary>
    public int m_showRemainderEnemies = 10;
    #endregion

    #region 重载
    /// <summary>
    /// 以指定游戏状态为判断条件的胜负判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // 胜利条件：所有敌人生成点清空
        if (Spawners.Count == 0)
        {
            // The win check comes first, so clearing the last spawner wins even in an evaluation
            // where a loss condition also holds.
            return GameResult.Win;
        }

        // 失败条件
        if (ProtectTargets.Count == 0                  // 没有保护目标
           || m_lostCriticalTarget                          // 核心目标被击毁
           || ProtectTargets.Count == Target.DeathCount      // 所有的目标全部死亡
           || (Player != null && Player.IsDied))        // 玩家死亡
        {
            return GameResult.Lose;
        }

        return GameResult.Pending;
    }

    /// <summary>
    /// 在此模式中Target类型可用
    /// </summary>
    public override bool AvaliableActor(Actor actor)
    {
        if (actor is Target)
        {
            // Targets are always allowed here, whatever the base would decide.
            return true;
        }

        return base.AvaliableActor(actor);
    }

    public override int RemainderEnemies
    {
        get
        {
            int nRemainder = 0;
            foreach (Spawner spawner in Spawners)
            {
                int r = spawner.Remainder;

                if (r < 0)
                {
                    return -1;
                }
                else
                {
                    nRemainder += r;
                    if (nRemainder > m_showRemainderEnemies)
                    {
                        // A total past the threshold is returned as -1; for example, remainders of
                        // 6 and then 6 more reach 12 against 10.
                        return -1;
                    }
                }
            }
            return nRemainder;
        }
    }

    /// <summary>
    /// 指定此模式中Enemy的行为策略：优先攻击Target
    /// </summary>
    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.AttackTarget;
        }
    }

    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.Time | AdditionalScore.TargetHp | AdditionalScore.TopCombo;
        }
    }

    public override void UnregisterActor(Actor actor)
    {
        if (!m_lostCriticalTarget)
        {
            // The flag is tested first, so once it is set, later unregistrations skip the cast. It
            // is set before the base call runs.
            Target target = actor as Target;
            if (target && target.m_critical)
            {
                m_lostCriticalTarget = true;
            }
        }

        base.UnregisterActor(actor);
    }
    #endregion
}
