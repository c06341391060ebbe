/*
 * Runs a timed mode with no lose branch. EvaluateGameResult reports Win once the remaining time,
 * which the base clamps at zero, has run out, and Pending before that. Initialize turns the
 * inspector list of bonus enemy names into a set. CanRewardTime then lets a kill add time only
 * when the base check passes and the enemy's prefab name is in that set.
 */
using UnityEngine;
using CALVEFEN;
using System.Collections.Generic;

/// <summary>
/// 自由模式(Arcade)：关卡限时，仅在规定时间内有效。规定时间内，无论摧毁了多少敌对单位玩家都没失败。
/// 核心概念：不承载剧情任务，单纯作为模式影响因子‘时间’的载体，同时显示得分。
/// 玩家胜利条件：时间归零。
/// </summary>
public class Level_Arcade : RewardableTimeLimitedLevel
{
    // 指定加时敌人的名称
    public string[] m_bonusEnemies;
    // 加时敌人的名称表
    private HashSet<string> m_bonus;

    public override void Initialize()
    {
        base.Initialize();
        m_bonus = new HashSet<string>();
        // A null array leaves the set empty, so no kill earns extra time.
        if (m_bonusEnemies != null)
        {
            foreach (var s in m_bonusEnemies)
            {
                if (!string.IsNullOrEmpty(s) && !m_bonus.Contains(s))
                {
                    m_bonus.Add(s);
                }
            }
        }
    }

    #region 重载

    protected override GameResult EvaluateGameResult()
    {
        if (GameTime <= 0)
        {
            return GameResult.Win;
        }
        else
        {
            return GameResult.Pending;
        }
    }

    public override bool CanRewardTime(Enemy enemy)
    {
        return base.CanRewardTime(enemy)
            && m_bonus.Contains(enemy.PrefabName);
    }

    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.FoolAround;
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
