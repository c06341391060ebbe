/*
 * An enemy whose coroutine, started in Awake, releases a poison pulse every 0.15 s within
 * m_fPolluteScope. Each other-team enemy in range takes m_attackPower × 0.15 once per pulse. An
 * eligible player in range has HP lowered through SetPolluteHp and the FPS menu's pollute
 * indicator shown. Scaling by the interval makes m_attackPower a per-second rate; for example, 20
 * gives 3 per pulse.
 */
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class Scientist : Enemy
{
    public AudioClip m_polluteAudio = null;
    public float m_fPolluteScope = 8;
    
    #region SetupMyself

    private const float l_fPolluteInterval = 0.15f;
    public static float PolluteInterval
    {
        get { return l_fPolluteInterval; }
    }

    protected void Awake()
    {
        base.Awake();
        StartCoroutine(PolluteProcess());
    }

    protected void Update()
    {
        base.Update();
    }
    #endregion
    #region SpecialSkill

    private IEnumerator PolluteProcess()
    {
        while (true)
        {
            float t = l_fPolluteInterval;
            // The wait ends on the first frame t drops below zero, so each pulse comes slightly
            // after the full interval.
            while (t >= 0)
            {
                yield return null;
                t -= Time.deltaTime;
            }
        //判断合法
            if (IsDied)
            {
                break;
            }

            // Coroutines keep running on a disabled component, so this check is what pauses the
            // pulses.
            if (!enabled)
            {
                continue;
            }

            Collider[] colliders = Physics.OverlapSphere(transform.position, m_fPolluteScope, StaticLayer.EnemyMask);
            // The set stops an enemy with several colliders from being damaged more than once per
            // pulse.
            HashSet<Enemy> damaged = new HashSet<Enemy>();


            foreach (var collider in colliders)
            {
                Enemy enemy = collider.transform.root.GetComponent<Enemy>();

                // Colliders belonging to this pawn itself are skipped.
                if (enemy == GetComponent<Enemy>())
                {
                    continue;
                }

                if (enemy && !InSameTeam(enemy.Team) && damaged.Add(enemy))
                {
                    enemy.TakeDamage(this, m_attackPower * l_fPolluteInterval, Vector3.zero);
                }
               
            }

            IAttackTarget target = Level.Instance.Player;
            PlayerController player = target as PlayerController;

            // A missing, paused, invincible, protected, dead or fixed-position player is not poisoned.
            if (player == null || player.Pause || player.Invincible || player.Protected || player.IsDied || player.PlayerPositionType == PlayerController.PLAYER_POSITION.POSITION_FIXED)
            {
                continue;
            }

            float dis = Vector3.Distance(target.Position, transform.position);
            // Uses the distance between positions rather than the collider overlap used for
            // enemies.
            if (dis < m_fPolluteScope)
            {
                player.SetPolluteHp(player.Hp - m_attackPower * l_fPolluteInterval);
                if (Level.Instance.GetFpsMenu() != null)
                {
                    Level.Instance.GetFpsMenu().PolluteVisible = true;
                }
                // Records when the player was last poisoned.
                player.PolluteTime = Time.time;
            }
        }
    }
    #endregion
}
