/*
 * Runs an untimed mode where enemies cruise. Each enemy that dies after finishing its cruise uses
 * up its m_zomebieRunScore from the allowance in m_ZombieRunLeft. EvaluateGameResult wins when no
 * spawners remain and allowance is left. It loses when the allowance is gone or the player dies,
 * and LoseConditionReset refills the allowance.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
///僵尸跑模式：关卡不限时，敌人巡航前进。
///玩家胜利条件：关卡的敌人生成点(Spawner)全部清空且仍有剩余允许数量。
///玩家失败条件：玩家死亡、完成巡航的僵尸达到允许数量上限。
/// </summary>
public class Level_ZombieRun : NonTimeLimitedLevel
{
    public int m_ZombieRunAllowedNum;
    private int m_ZombieRunLeft;//剩余允许通过的僵尸数，≤0时失败

    public override void Initialize()
    {
        // The allowance is filled before the base setup runs.
        m_ZombieRunLeft = m_ZombieRunAllowedNum;
        base.Initialize();
    }
    protected override GameResult EvaluateGameResult()
    {
        // Requiring allowance above 0 keeps the win apart from the allowance loss when the last
        // spawner clears.
        if (Spawners.Count == 0 && m_ZombieRunLeft>0)
        {
            return GameResult.Win;
        }

        // 失败条件
        if (m_ZombieRunLeft <= 0             // 失败条件：僵尸跑数量达到上限
            || (Player != null && Player.IsDied))                      // 玩家死亡
        {
            return GameResult.Lose;
        }

        return GameResult.Pending;
    }

    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.Cruise;
        }
    }

    public override int RemainderHeart
    {
        get
        {
            // The value can go below 0; for example, an allowance of 5 with escapes worth 2 and 4
            // leaves -1.
            return m_ZombieRunLeft;
        }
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
                    // The total is never hidden for being large, only when a spawner reports a
                    // negative remainder.
                    return -1;
                }
                else
                {
                    nRemainder += r;
                }
            }
            return nRemainder;
        }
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

    public override void UnregisterActor(Actor actor)
    {
        base.UnregisterActor(actor);
        
        Enemy enemy = actor as Enemy;
        if (enemy && enemy.IsDied)
        {
            if (enemy.IsCruiseCompleted)
            {
                m_ZombieRunLeft -= enemy.m_zomebieRunScore;//完成巡航的僵尸扣除允许数量
            }
        }
    }

    public override void LoseConditionReset()
    {
        m_ZombieRunLeft = m_ZombieRunAllowedNum;
        base.LoseConditionReset();
    }
}
