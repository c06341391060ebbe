/*
 * Runs a timed kill mission. Initialize loads the valid entries of m_requiredEnemies into a
 * dictionary keyed by prefab name and totals their counts. RegisterActor marks matching enemies
 * with an indicator. UnregisterActor counts down a dead required enemy or, if it finished its
 * cruise instead, takes its TimePunishment off the shared m_additionalTime. EvaluateGameResult
 * wins once the dictionary is empty and otherwise defers to the timed base.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 击杀敌人模式：关卡限时。
/// 核心概念：在规定时间内击杀要求数量的指定敌人即获胜；指定敌人完成巡航会扣除时间，其余按限时规则判定。
/// </summary>
public class Level_KillSpecial : RewardableTimeLimitedLevel
{
    /// <summary>
    /// 需求击杀的敌人
    /// </summary>
    public EnemyRequirement[] m_requiredEnemies;

    /// <summary>
    /// 需求击杀的敌人数据
    /// </summary>
    private Dictionary<string, Level_KillSpecial.EnemyRequirement> m_requirement;

    /// <summary>
    /// 敌人需要击杀时的数量
    /// </summary>
    private int m_remainderEnemies;

    #region 方法
    /// <summary>
    /// 初始化需求击杀的具体数据
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        m_requirement = new Dictionary<string, Level_KillSpecial.EnemyRequirement>();
        foreach (var r in m_requiredEnemies)
        {
            if (r == null)
            {
                continue;
            }

            if (string.IsNullOrEmpty(r.Name))
            {
                MonoBehaviour.print(string.Format("The 'Name' property in 'Required Enemies' of {0} is empty", name));
            }
            else if (r.Count <= 0)
            {
                MonoBehaviour.print(string.Format("The 'Count' property in 'Required Enemies' of {0} <= 0", name));
            }
            else if (r.TimePunishment < 0)
            {
                MonoBehaviour.print(string.Format("The 'Time Punishment' property in 'Required Enemies' of {0} < 0", name));
            }
            else
            {
                // A Name used twice makes Dictionary.Add throw. Entries with an empty Name, a
                // Count at or below 0 or a negative TimePunishment are only printed and skipped,
                // so they add nothing to the count. Example: A×2 and B×1 give m_remainderEnemies
                // 3.
                m_requirement.Add(r.Name, r);
                m_remainderEnemies += r.Count;
            }
        }
    }

    /// <summary>
    /// 以指定游戏状态为判断条件的胜负判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // 获胜条件：达到要求
        if (m_requirement.Count == 0)
        {
            // The dictionary is also empty when no entry passed validation, and that case wins at
            // the first evaluation.
            return GameResult.Win;
        }

        return base.EvaluateGameResult();
    }
    #endregion

    /// <summary>
    /// 敌人需要击杀数量
    /// </summary>
    public override int RemainderEnemies
    {
        get
        {
            return m_remainderEnemies;
        }
    }

    /// <summary>
    /// 指定此模式中Enemy的行为策略：巡航
    /// </summary>
    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.Cruise;
        }
    }

    /// <summary>
    /// 需求击杀的敌人显示指示标记
    /// </summary>
    public override void RegisterActor(Actor actor)
    {
        base.RegisterActor(actor);

        Enemy enemy = actor as Enemy;
        if (enemy && m_requirement.ContainsKey(enemy.PrefabName))
        {
            enemy.ShowIndicator(true);
        }
    }

    /// <summary>
    /// 在游戏中敌人死亡的回调
    /// </summary>
    public override void UnregisterActor(Actor actor)
    {
        // The base call runs while the name is still in the dictionary, so CanRewardTime refuses
        // time even for the kill that clears a requirement.
        base.UnregisterActor(actor);

        Enemy enemy = actor as Enemy;
        EnemyRequirement enemyRequirement;
        if (enemy && enemy.IsDied && m_requirement.TryGetValue(enemy.PrefabName, out enemyRequirement))
        {
            // A required enemy that finished its cruise costs time and does not count toward its
            // requirement.
            if (enemy.IsCruiseCompleted)
            {
                m_additionalTime -= enemyRequirement.TimePunishment;//敌人完成巡航，扣除时间
            }
            else
            {
                // The dictionary holds the same EnemyRequirement objects as the inspector array,
                // so this decrement changes that array's Count too. With A×2, the second kill
                // removes A.
                if (--enemyRequirement.Count <= 0)
                {
                    m_requirement.Remove(enemy.PrefabName);
                }
                --m_remainderEnemies;
            }
        }
    }

    /// <summary>
    /// 只有非需求击杀的敌人才能奖励时间
    /// </summary>
    public override bool CanRewardTime(Enemy enemy)
    {
        return base.CanRewardTime(enemy) && !m_requirement.ContainsKey(enemy.PrefabName);
    }

    /// <summary>
    /// 附加得分：最高连击
    /// </summary>
    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return Level.AdditionalScore.TopCombo;
        }
    }

    #region 内部类
    [System.Serializable]
    public class EnemyRequirement
    {
        // 击杀目标对象
        public string Name;

        // 击杀的数量
        public int Count;

        // 敌人完成巡航时扣除的时间
        public int TimePunishment;
    }
    #endregion
}
