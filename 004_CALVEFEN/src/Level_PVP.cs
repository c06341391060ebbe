/*
 * Runs a time-limited PVP level built from the defender profile stored in GameApp. Initialize
 * shows a lock object for each area the defender does not own. Each registered enemy takes HP and
 * attack from the profile. The PVPDefender is stored, and spawners are set to ordered spawning.
 * When a dead defender is unregistered, the level counts as won. OpenArea only moves the current
 * area forward, and only within the owned count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level_PVP : TimeLimitedLevel
{
    private string   m_defenderEnemyName;
    /// <summary>
    /// Only UnregisterActor sets this, and only when the removed PVPDefender is dead.
    /// EvaluateGameResult then reports Win.
    /// </summary>
    private bool     m_defenderDied;      // 이건 게임 종료 조건에 쓰입니다.
    private int m_OpenAreaNum;            // 방어측이 보유한 Area의 개수
    /// <summary>
    /// Starts at 0. OpenArea only raises it, so it holds the highest area index accepted so far.
    /// </summary>
    private int m_currentArea;            // 현재 공개한 Area
    private PVPDefender m_defender;       // 방어 유닛

    /// <summary>
    /// Indexed by area. Entries at or past the owned count are activated and the rest are hidden.
    /// For example, with 2 owned areas and 4 objects, indexes 2 and 3 are shown.
    /// </summary>
    public GameObject[]            m_lockObjects;

    public static Level_PVP Instance
    {
        get
        {
            return Level.Instance as Level_PVP;
        }
    }

    public PVPDefender Defender
    {
        get
        {
            return m_defender;
        }
    }

    /// <summary>
    /// Lazily filters the base waypoint list. It yields nothing when the list is null and skips
    /// waypoints that are not PVPWayPoint.
    /// </summary>
    public IEnumerable< PVPWayPoint > WayPoints
    {
        get
        {
            if( m_lstWayPoint == null )
            {
                yield break;
            }
            foreach( WayPoint point in m_lstWayPoint ) 
            {
                if( point is PVPWayPoint)
                {
                    yield return point as PVPWayPoint;
                }
            }
        }
    }

    public override void Initialize()
    {
        // 보유한 area를 초기화 시켜준다.
        m_OpenAreaNum = GameApp.Instance.Profile.pvpDefanderInfo.OpenAreaNum;

        if (m_lockObjects != null)
        {
            for(int i = 0; i < m_lockObjects.Length; i++)
            {
                if(i >= m_OpenAreaNum)
                {
                    m_lockObjects[i].SetActive(true);
                }
                else
                {
                    m_lockObjects[i].SetActive(false);
                }
            }
        }
        // Runs after the locks are set up. TimeLimitedLevel's Initialize throws if the time limit
        // is not positive.
        base.Initialize();
    }

    public override void Abort()
    {
        Player.ShowMenu(false);
        // Set before OnGameEnd, so end-of-game handling sees a loss.
        Result = GameResult.Lose;
        Player.OnGameEnd();

        Player.ContinueLayerEx.OnBtnNo();
    }

    protected override GameResult EvaluateGameResult()
    {
        // Player death is checked first, so if the player and the defender both died, the result
        // is Lose. With neither dead, the base time check decides.
        if( Player != null && Player.IsDied )
        {
            return GameResult.Lose;
        }

        if (m_defenderDied)
        {
            
            return GameResult.Win;
        }
        return base.EvaluateGameResult();
    }

    public override bool AvaliableActor(Actor actor)
    {
        if( actor is AreaDoor)
        {
            return true;
        }
        return base.AvaliableActor(actor);
    }

    public override void RegisterActor(Actor actor)
    {
        base.RegisterActor(actor);

        if( actor is Enemy )
        {
            Enemy enemy = actor as Enemy;
            // Overrides the prefab's HP and attack only when the profile has an entry for this
            // prefab name.
            CALVEFEN.PlayerProfile.PVPInfo.Zombie zombie = GameApp.Instance.Profile.pvpDefanderInfo.GetZombie(enemy.PrefabName);
            if( zombie != null )
            {
                enemy.m_maxHp = zombie.HP;
                enemy.m_attackPower = zombie.Attack;
            }
        }

        if(actor is PVPDefender)
        {
            m_defender = actor as PVPDefender;
        }

        if( actor is Spawner )
        {
            Spawner spawner = actor as Spawner;
            spawner.m_order = SpawnerOrder.Order;
        }
    }

    public override void UnregisterActor(Actor actor)
    {
        base.UnregisterActor(actor);

        // The cast gives null for any other actor type, and the test below then skips it.
        PVPDefender espace = actor as PVPDefender;
        if (espace && espace.IsDied)
        {
            m_defenderDied = true;
        }
    }

    public override AdditionalScore AdditionalScores
    {
        get
        {
            return AdditionalScore.TopCombo;
        }
    }

    public override Enemy.BehaviorPolicy EnemyBehaviorPolicy
    {
        get
        {
            return Enemy.BehaviorPolicy.Cruise;
        }
    }

    public override void OnFinishLoading()
    {
        base.OnFinishLoading();

        // Area 0 is opened through the spawner manager once loading has finished.
        PVPSpawnerManager.Instance.OpenArea(0);
    }

    /// <summary>
    /// For example, with m_currentArea 0 and 3 owned areas, OpenArea(1) switches the tactics view
    /// to 1. A repeat OpenArea(1), or OpenArea(3), does nothing. OpenArea(0) is also ignored here.
    /// </summary>
    public void OpenArea(int areaIndex)
    {
        // 이미 공개한 Area라면 무시
        if (areaIndex <= m_currentArea)
            return;

        if (areaIndex < m_OpenAreaNum)
        {
            m_currentArea = areaIndex;
            Level.Instance.Player.m_layerTacticsView.SelectTacticsView(areaIndex);
        }
    }
}
