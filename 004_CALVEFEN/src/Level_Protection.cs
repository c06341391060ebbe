/*
 * Runs an escort mode. RegisterActor adds each Npc to m_npcs, scales its hp and attack power and
 * notes that NPCs exist, and UnregisterActor takes it out again. EvaluateGameResult waits until an
 * NPC has appeared and loses at once if the player dies. It keeps waiting while any living NPC has
 * not arrived, then counts m_delay_now down before deciding: Win if none died, Lose if any did.
 * LoseConditionReset revives dead NPCs and restarts the countdown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 保护模式：不限时，玩家负责保护NPC。
/// 核心概念：所有NPC到达目标地点即获胜；玩家死亡或NPC死亡则失败。
/// </summary>
public class Level_Protection : NonTimeLimitedLevel
{
    #region 我方数据
    /// <summary>
    /// 是否生成了NPC
    /// </summary>
    private bool m_npcSpawned;

    /// <summary>
    /// NPC攻击力的系数
    /// </summary>
    public float m_npcAttackPowerFactor = 1;
    /// <summary>
    /// npc血量的系数
    /// </summary>
    public float m_npcHpFactor = 1;
    /// <summary>
    /// 所有NPC到达后结算前的等待时间
    /// </summary>
    public float m_delay = 3;
    /// <summary>
    /// 当前剩余的等待时间
    /// </summary>
    public float m_delay_now = 3;
    /// <summary>
    /// 保护NPC列表容器
    /// </summary>
    private List<Npc> m_npcs = new List<Npc>();
    #endregion

    /// <summary>
    /// 以指定游戏状态为判断条件的胜负判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // NPC生成出来之后才可能产生胜负
        if (m_npcSpawned)
        {
            // 失败条件：玩家死亡
            if (Player != null && Player.IsDied)
            {
                return GameResult.Lose;
            }

            // 如果NPC都到达了目标地点
            bool bAllArrived = true;
            // Null entries are skipped, and an empty list leaves bAllArrived true. A dead NPC does
            // not end the loop, so the outcome waits for the living NPCs.
            foreach (var v in m_npcs)
            {
                if (v != null)
                {
                    if (v.IsDied)
                    {
                        bAllArrived = false;
                    }
                    else if (!v.Arrived)
                    {
                        // NPC存在且没有到达目标地点，游戏状态待定
                        return GameResult.Pending;
                    }
                }
            }

            // NPC到达目标地点
            if (m_delay_now > 0)
            {
                // Each evaluation takes one frame's deltaTime off, so 3 seconds at 60 frames per
                // second lasts about 180 evaluations. m_delay_now starts from its own inspector
                // value, and only LoseConditionReset copies m_delay into it.
                m_delay_now -= Time.deltaTime;
                return GameResult.Pending;
            }
            return bAllArrived ? GameResult.Win : GameResult.Lose;
        }

        // NPC没有生成，游戏状态待定
        return GameResult.Pending;
    }

    /// <summary>
    /// 在此模式中允许显示的类型
    /// </summary>
    public override bool AvaliableActor(Actor actor)
    {
        // 允许显示NPC
        if (actor is Npc)
        {
            return true;
        }

        return base.AvaliableActor(actor);
    }

    /// <summary>
    /// 指定要保存的Actor类型
    /// </summary>
    public override void RegisterActor(Actor actor)
    {
        base.RegisterActor(actor);

        Npc npc = actor as Npc;
        if (npc)
        {
            m_npcs.Add(npc);
            // The flag is never cleared here, so once an NPC has appeared, evaluation stays past
            // the first check even if every NPC is later removed.
            m_npcSpawned = true;
            npc.ModifyProperties(m_npcHpFactor, m_npcAttackPowerFactor);
        }
    }

    /// <summary>
    /// 注销时从NPC列表中移除
    /// </summary>
    public override void UnregisterActor(Actor actor)
    {
        Npc npc = actor as Npc;
        if (npc)
        {
            m_npcs.Remove(npc);
        }

        base.UnregisterActor(actor);
    }

    /// <summary>
    /// 敌人以攻击保护NPC为目的
    /// </summary>
    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.AttackTarget;
        }
    }

    /// <summary>
    /// 允许特殊得分：时间、目标血量、最高连击
    /// </summary>
    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.Time | AdditionalScore.TargetHp | AdditionalScore.TopCombo;
        }
    }

    /// <summary>
    /// 失败情况下的回调
    /// </summary>
    public override void LoseConditionReset()
    {
        base.LoseConditionReset();

        // 复活死亡的NPC并重置等待时间
        foreach (var npc in m_npcs)
        {
            if (npc && npc.IsDied)
            {
                // 复活NPC并恢复血量
                npc.gameObject.SetActive(true);
                npc.RestoreHp();
            }
        }
        m_delay_now = m_delay;
    }
}
