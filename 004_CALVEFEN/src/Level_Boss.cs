/*
 * Decides a boss fight that has no time limit. RegisterActor remembers the latest Enemy tagged
 * Boss. EvaluateGameResult wins when every spawner is gone or that boss is dead, loses when the
 * player dies, and otherwise waits. RemainderEnemies sums the spawner remainders but hides the
 * number as -1 once it grows past m_showRemainderEnemies.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 击杀Boss规定以Tag=Boss为判断条件。
/// </summary>
public class Level_Boss : NonTimeLimitedLevel
{
    #region 我方特定属性
    /// <summary>
    /// 关卡中的Boss。完全清空Enemy或击杀Boss获胜，玩家死亡失败
    /// </summary>
    private Enemy m_boss = null;

    /// <summary>
    /// 剩余敌人数量不超过该值时才显示具体数量
    /// </summary>
    public int m_showRemainderEnemies = 10;
    #endregion

    /// <summary>
    /// 以指定游戏状态为判断条件的胜负判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // 获胜条件：消灭所有敌人
        if (Spawners.Count == 0)
        {
            return GameResult.Win;
        }

        // 获胜条件：Boss死亡
        if (m_boss != null && m_boss.IsDied)
        {
            // Both win checks come before the player-death check, so an evaluation where the boss
            // and the player are both dead returns Win.
            return GameResult.Win;
        }

        // 失败条件：玩家死亡
        if (Player.IsDied)
        {
            return GameResult.Lose;
        }

        return GameResult.Pending;
    }

    /// <summary>
    /// 在此模式中StayStation不可用
    /// </summary>
    public override bool AvaliableActor(Actor actor)
    {
        // StayStation actors are refused before the base rule is consulted.
        if (actor is StayStation)
        {
            return false;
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
                    // Any spawner that reports a negative remainder makes the whole count -1.
                    return -1;
                }
                else
                {
                    nRemainder += r;
                    if (nRemainder > m_showRemainderEnemies)
                    {
                        // Example with the default of 10: spawners holding 4 and 7 give 4, then
                        // 11, which is past 10, so -1 is returned.
                        return -1;
                    }
                }
            }
            return nRemainder;
        }
    }

    public override void RegisterActor(Actor actor)
    {
        base.RegisterActor(actor);

        // If more than one Boss-tagged Enemy registers, the last one replaces the earlier ones.
        if (actor.gameObject.tag == "Boss" && actor is Enemy)
        {
            m_boss = actor as Enemy;
        }
    }

    /// <summary>
    /// 指定此模式中Enemy的行为策略：攻击Target
    /// </summary>
    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.AttackTarget;
        }
    }

    public override void UnregisterActor(Actor actor)
    {
        base.UnregisterActor(actor);
    }

    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.Time | AdditionalScore.TargetHp | AdditionalScore.TopCombo;
        }
    }
}
