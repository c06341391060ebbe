/*
 * Drives a wave mode from the RoundSpawnerManager singleton. The difficulty factor properties read
 * the current round's values when a round exists and otherwise fall back to the level's own
 * fields, which their setters write. While a round is Doing, EvaluateGameResult closes a finished
 * round and records its index as the profile's wave progress. It requests a reward over MsgXMode
 * when the wave info has a condition for that round, then wins after the last round or starts the
 * next one. OnGetRoundReward fills and shows the gift menu when the reply arrives.
 */
using System;
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 波数分关模式，有回合结束机制和总体击杀机制。
/// </summary>
public class Level_Round : NonTimeLimitedLevel
{
    /// <summary>
    /// Ends the level as a loss without evaluation: it hides the menu, sets Result, tells the
    /// player the game ended and answers the continue prompt with no.
    /// </summary>
    public override void Abort()
    {
        Player.ShowMenu(false);
        Result = Level.GameResult.Lose;
        Player.OnGameEnd();
        Player.ContinueLayerEx.OnBtnNo();
    }

    public override float EnemyScoreFactor
    {
        get
        {
            // The setter still writes the field, so a value set during a round only shows once
            // there is no current round.
            if (RoundSpawnerManager.Instance().CurrentRound != null)
            {
                return RoundSpawnerManager.Instance().CurrentRound.m_enemyScoreFactor;
            }
            else
            {
                return m_enemyScoreFactor;
            }
        }
        set
        {
            m_enemyScoreFactor = value;
        }
    }

    public override float PropsAttackPowerFactor
    {
        get
        {
            if (RoundSpawnerManager.Instance().CurrentRound != null)
            {
                return RoundSpawnerManager.Instance().CurrentRound.m_propsAttackPowerFactor;
            }
            else
            {
                return m_propsAttackPowerFactor;
            }
        }
        set
        {
            m_propsAttackPowerFactor = value;
        }
    }

    public override float EnemyHpFactor
    {
        get
        {
            if (RoundSpawnerManager.Instance().CurrentRound != null)
            {
                return RoundSpawnerManager.Instance().CurrentRound.m_enemyHpFactor;
            }
            else
            {
                return m_enemyHpFactor;
            }
        }
        set
        {
            m_enemyHpFactor = value;
        }
    }

    public override float EnemyAttackPowerFactor
    {
        get
        {
            if (RoundSpawnerManager.Instance().CurrentRound != null)
            {
                return RoundSpawnerManager.Instance().CurrentRound.m_enemyAttackPowerFactor;
            }
            else
            {
                return m_enemyAttackPowerFactor;
            }
        }
        set
        {
            m_enemyAttackPowerFactor = value;
        }
    }
    
    /// <summary>
    /// 回合结束时记录波次进度，有奖励条件时请求奖励；
    /// 全部回合结束则获胜，否则进入下一回合；
    /// 玩家死亡或保护目标全部死亡则失败
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        // Stays Pending until the round manager exists and a round is under way.
        if (RoundSpawnerManager.Instance() == null)
        {
            return GameResult.Pending;
        }

        if (RoundSpawnerManager.Instance().PorcessType != RoundSpawnerManager.RoundProcess.Doing)
        {
            return GameResult.Pending;
        }

        if (RoundSpawnerManager.Instance().IsRoundOver())
        {
            // RoundEnd runs first. The finished round is then taken as one below
            // CurrentRoundIndex; for example, an index of 3 gives round 2.
            RoundSpawnerManager.Instance().RoundEnd();

            int roundIndex = RoundSpawnerManager.Instance().CurrentRoundIndex - 1;
            WaveLevelList.WaveLevel wl = GameApp.Instance.Profile.CurrentWaveInfo;
            WaveLevelList.WaveLevelCondition condition = wl.GetConditonByRound(roundIndex);
            if (condition != null)
            {
                new MsgXMode().SendGetReward(roundIndex, OnGetRoundReward);
            }
            // Progress is stored whether or not a reward was requested.
            GameApp.Instance.Profile.CurrentWaveProcess = roundIndex;

            if (RoundSpawnerManager.Instance().IsAllRoundOver())
            {
                return GameResult.Win;
            }

            //下一回合
            RoundSpawnerManager.Instance().NextRound();
            return GameResult.Pending;
        }

        // The loss checks run only in evaluations where no round has just ended.
        if (Player.IsDied)
        {
            return GameResult.Lose;
        }

        // A level without protected targets never loses this way.
        if (ProtectTargets.Count > 0 && Target.DeathCount == ProtectTargets.Count)
        {
            return GameResult.Lose;
        }

        return GameResult.Pending;
    }

    /// <summary>
    /// 领取波次奖励的回调：显示奖励
    /// </summary>
    public void OnGetRoundReward(bool result)
    {
        //奖励图标
        Level.Instance.ViewModelEx.Context.waveGiftMenu.WaveGift.Clear();

        // The result flag is not read, and the round index is recomputed from the manager at the
        // time of the callback.
        int roundIndex = RoundSpawnerManager.Instance().CurrentRoundIndex - 1;

        PlayerProfile.WaveReward reward = GameApp.Instance.Profile.GetCurrentWaveReward(roundIndex);
        if (reward != null)
        {
            string imageName = string.Empty;
            int count = 1;

            // Only the first positive kind is shown, in this order: wave tickets, draw tickets,
            // money, then item. For example, 0 wave tickets and 2 draw tickets shows the dice
            // image with a count of 2.
            if (reward.waveTicket > 0)
            {
                imageName = "WaveCard";
                count = reward.waveTicket;
            }
            else if (reward.luckDrawTicket > 0)
            {
                imageName = "dice";
                count = reward.luckDrawTicket;
            }
            else if (reward.money > 0)
            {
                imageName = "Money128";
                count = reward.money;
            }
            else
            {
                // The item branch is taken when none of the three counts is positive.
                ItemType it = GameApp.Instance.ItemTypeManager.GetItemType(reward.itemType);
                imageName = GameApp.Instance.GetItemImageByName(it.Name);
                count = reward.num;
            }

            Level.Instance.ViewModelEx.Context.waveGiftMenu.WaveGift.Add(new WaveGiftInfo()
            {
                GiftImage = imageName,
                GiftCount = count
            });
        }

        Level.Instance.Player.HintLayerEx.AddHintText("WaveMode.GetItem" + roundIndex.ToString(), CALVEFEN.HintType.HT_None, 0, 0, string.Empty);
        Level.Instance.ViewModelEx.Context.waveGiftMenu.GiftText = string.Format(
            GameApp.Instance.LocalizationEx["WaveGift.GiftText"],
            roundIndex);
        Level.Instance.ViewModelEx.Context.waveGiftMenu.OnShow(true);
    }

    public override void UnregisterActor(Actor actor)
    {
        Enemy enemy = actor as Enemy;
        // Every Enemy that leaves, killed or not, lowers the manager's count.
        if (enemy != null && RoundSpawnerManager.Instance() != null)
        {
            RoundSpawnerManager.Instance().DecSpawner();
        }
        base.UnregisterActor(actor);
    }

    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.AttackTarget;
        }
    }

    public override int RemainderEnemies
    {
        get
        {
            // Reports the manager's CurrentAmount while CurrentRoundIndex is below the number of
            // spawners, and 0 otherwise.
            return RoundSpawnerManager.Instance().CurrentRoundIndex < Spawners.Count ? RoundSpawnerManager.Instance().CurrentAmount : 0;
        }
    }

    public override Level.AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.Time | AdditionalScore.TargetHp | AdditionalScore.TopCombo;
        }
    }
}
