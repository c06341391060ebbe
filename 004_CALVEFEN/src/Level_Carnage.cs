/*
 * Wins a timed level as soon as the player's kill count reaches m_requiredEnemies. Until then it
 * hands the result to the TimeLimitedLevel evaluation, and enemies cruise.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 自由模式(Carnage)：关卡限时。要求在规定时间内达到需求击杀数。
/// 核心概念：不承载剧情任务，单纯作为模式影响因子‘时间’的载体。
/// 玩家胜利条件：规定时间内达到需求击杀数。
/// 玩家失败条件：不满足胜利条件且时间到。
/// </summary>
public class Level_Carnage : TimeLimitedLevel
{
    /// <summary>
    /// 需求击杀敌人数量
    /// </summary>
    public int m_requiredEnemies;

    /// <summary>
    /// 击杀数达到要求即获胜，否则按限时规则判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // 如果玩家杀死了足够多的敌人
        if (Player.m_layerProfile.Score.Killed >= m_requiredEnemies)
        {
            // With m_requiredEnemies at 0 or below, any non-negative kill count wins at the first
            // evaluation.
            return GameResult.Win;
        }

        return base.EvaluateGameResult();
    }

    #region 重载

    /// <summary>
    /// 指定此关卡中Enemy的行为策略：巡航
    /// </summary>
    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.Cruise;
        }
    }

    /// <summary>
    /// 剩余需要击杀的敌人数量
    /// </summary>
    public override int RemainderEnemies
    {
        get
        {
            // The result goes negative once kills pass the target; for example, 20 required and 23
            // killed gives -3.
            return m_requiredEnemies - Player.m_layerProfile.Score.Killed;
        }
    }

    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return Level.AdditionalScore.TopCombo;
        }
    }
    #endregion
}
