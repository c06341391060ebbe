/*
 * Runs a timed defence. It wins when the time has run down or no spawners remain. It loses when
 * the protected targets are missing, all dead or a critical one is lost, or when the player dies.
 * A critical Target leaving through UnregisterActor latches m_lostCriticalTarget.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 限时防守模式：坚持到时间结束或敌人生成点清空即获胜，保护目标被毁或玩家死亡败北。
/// </summary>
public class Level_DefenseTimeLimited : TimeLimitedLevel
{
    private bool m_lostCriticalTarget = false;

    /// <summary>
    /// 以指定游戏状态为判断条件的胜负判断
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // Win is tested before any loss, so the time running out beats a target dying in the same
        // evaluation.
        if (this.GameTime <= 0 || Spawners.Count == 0)
        {
            return GameResult.Win;
        }

        bool bTargetsDead = ProtectTargets.Count == 0 || m_lostCriticalTarget || (ProtectTargets.Count == Target.DeathCount);
        // 失败条件
        if (bTargetsDead || (Player != null && Player.IsDied))                      // 玩家死亡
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
            return true;
        }

        return base.AvaliableActor(actor);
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
            return AdditionalScore.TargetHp | AdditionalScore.TopCombo;
        }
    }

    public override void UnregisterActor(Actor actor)
    {
        if (!m_lostCriticalTarget)
        {
            Target target = actor as Target;
            if (target && target.m_critical)
            {
                m_lostCriticalTarget = true;
            }
        }

        base.UnregisterActor(actor);
    }

    /// <summary>
    /// The empty body does not call the base reset, so nothing is restored here, not even
    /// m_lostCriticalTarget.
    /// </summary>
    public override void LoseConditionReset()
    {
        
    }
}
