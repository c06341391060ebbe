/*
 * Runs an untimed kill mission with the same dictionary bookkeeping as the timed one but no time
 * penalties; a required enemy that finishes its cruise sets m_bGameLost instead.
 * EvaluateGameResult checks the loss flag and player death before the win. LoseConditionReset
 * clears only the flag and leaves the counts and the dictionary as they were.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 不限时击杀模式：击杀全部需求敌人获胜，需求敌人完成巡航或玩家死亡败北。
/// </summary>
public class Level_KillSpecialEx : NonTimeLimitedLevel
{
    /// <summary>
    /// 敌人需要击杀
    /// </summary>
    public EnemyRequirement[] m_requiredEnemies;

    /// <summary>
    /// 需求击杀的敌人数据
    /// </summary>
    private Dictionary<string, Level_KillSpecialEx.EnemyRequirement> m_requirement;

    /// <summary>
    /// 敌人需要击杀时的数量
    /// </summary>
    private int m_remainderEnemies;

    /// <summary>
    /// 游戏是否失败
    /// </summary>
    private bool m_bGameLost = false;

    #region 方法
    /// <summary>
    /// 初始化需求击杀的具体数据
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        m_requirement = new Dictionary<string, Level_KillSpecialEx.EnemyRequirement>();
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
            else
            {
                // Duplicate names make Add throw. Entries with an empty Name or a Count at or
                // below 0 are printed and left out. Example: A×3 gives a remaining count of 3.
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
        // 失败条件：需求敌人完成巡航或玩家死亡
        if (m_bGameLost
            || (Player != null && Player.IsDied))
        {
            // Loss comes before the win check, so when both hold in one evaluation the result is
            // Lose.
            return GameResult.Lose;
        }

        // 获胜条件：达到要求
        if (m_requirement.Count <= 0)
        {
            return GameResult.Win;
        }

        return GameResult.Pending;
    }
    #endregion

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
        base.UnregisterActor(actor);

        Enemy enemy = actor as Enemy;
        EnemyRequirement enemyRequirement;
        // Only a dead Enemy whose prefab name is still required is handled; names already removed
        // are ignored.
        if (enemy && enemy.IsDied && m_requirement.TryGetValue(enemy.PrefabName, out enemyRequirement))
        {
            if (enemy.IsCruiseCompleted)
            {
                // 需求敌人完成巡航，游戏失败
                m_bGameLost = true;
            }
            else
            {
                // Count is changed on the inspector array's own object, and the entry is removed
                // when it reaches 0.
                if (--enemyRequirement.Count <= 0)
                {
                    m_requirement.Remove(enemy.PrefabName);
                }
                // This counter feeds RemainderEnemies and is not restored by LoseConditionReset.
                --m_remainderEnemies;
            }
        }
    }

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

    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.TopCombo;
        }
    }

    public override void LoseConditionReset()
    {
        // Clearing the flag lets a continued game evaluate as Pending again while the player lives
        // and requirements remain.
        m_bGameLost = false;
        base.LoseConditionReset();
    }

    #region 内部类
    [System.Serializable]
    public class EnemyRequirement
    {
        // 击杀目标对象
        public string Name;

        // 击杀的数量
        public int Count;
    }
    #endregion
}
