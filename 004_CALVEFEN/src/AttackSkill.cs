/*
 * Melee attack for an AI pawn that fires only while the user holds an AngryBuff and its target is
 * inside m_attackRadius. Process plays the attack animation and, each frame until it ends, turns
 * toward the target and may step toward it. Animation events do the rest: "Move" and "Stop" toggle
 * m_bMove, and "Attack" sphere-casts down at the check transform and damages each player or turret
 * struck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackSkill : SingleSkill
{
	public Transform m_tranCheckCupsule;
	public string m_animationName = "Skill";
	public float m_attackRadius = 4f;
	public float m_attackPower = 20f;
	public float m_damageRadius = 1f;
	
    /// <summary>
    /// Set only by the "Move" and "Stop" animation events, and read each frame in Process.
    /// </summary>
    protected bool m_bMove = false;
	
	public override void Init()
    {
        base.Init();

		// Scales the field in place, so a second Init call on the same instance would scale it
		// again.
		m_attackPower *= Level.Instance.EnemyAttackPowerFactor;

        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.AnimController.SetLayer(m_animationName, 3);
        }
    }
	
    public override bool CheckTrigger()
    {
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            // The Equals(null) test also catches a destroyed Unity object held through the
            // interface, which a plain == null on the interface reference misses.
            if (pawn.AttackTarget == null || pawn.AttackTarget.Equals(null))
            {
                return false;
            }

            float distance = Vector3.Distance(pawn.AttackTarget.Position, User.transform.position);
            if (distance >= m_attackRadius)
            {
                return false;
            }
        }

        // Also reached when the user is not an AiPawn; then range is not checked and only the buff
        // decides.
        foreach (Buff buff in User.GetAllBuff())
        {
            if (buff is AngryBuff)
            {
                return true;
            }
        }
        return false;
    }
	
	public override IEnumerable Process()
	{
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
			pawn.StopNav();
            pawn.AnimController.Play(m_animationName, 1.0f, 0.2f);
            while (pawn.AnimController.IsPlaying(m_animationName))
            {
                pawn.RotationToTarget();

                if (pawn.AttackTarget != null && !pawn.AttackTarget.Equals(null))
                {
                    float distance = Vector3.Distance(User.transform.position, pawn.AttackTarget.Position);

                    Vector3 forward = pawn.AttackTarget.Position - User.transform.position;
                    forward.y = 0f;
                    forward.Normalize();
                    // With radius 4 the pawn advances only while farther than 2 units; forward has
                    // its y cleared, so the step stays horizontal.
                    if (m_bMove && distance > (m_attackRadius * 0.5f))
                    {
                        User.transform.position += forward * pawn.GetSpeed() * Time.deltaTime;
                    }
                }

                yield return null;
            }
        }

        yield return null;
	}

    public override void OnAnimation(string name)
    {
        if (name == "Attack")
        {
            Vector3 pos = m_tranCheckCupsule.position;
			// The cast starts at height 3 and sweeps 10 units down, so the check transform's own
			// height is ignored.
			pos.y = 3;
			
			Debug.DrawRay(pos, -Vector3.up * 10, Color.yellow);
            RaycastHit[] hitResult = Physics.SphereCastAll(pos, m_damageRadius, -Vector3.up, 10, CALVEFEN.StaticLayer.PlayerMask | CALVEFEN.StaticLayer.TurretMask);

            if (hitResult == null) 
			{
				return;
			}
				
			HashSet<Transform> hitRoots = new HashSet<Transform>();
			foreach (RaycastHit hit in hitResult)
			{
                // Several colliders can share one root, so tracking roots keeps one Attack event
                // from damaging the same target twice.
                if (!hitRoots.Add(hit.transform.root))
                {
                    continue;
                }
                var player = hit.transform.root.GetComponent<PlayerController>();
                if (player != null)
                {
                    player.TakeDamage(User, m_attackPower, null, hit.point);
                }
                else
                {
                    var turret = hit.transform.root.GetComponent<Turret>();
                    if (turret != null)
                    {
                        turret.TakeDamage(User, m_attackPower, null, hit.point);
                    }
                }
			}
        } else if (name == "Move")
        {
            m_bMove = true;
        } else if (name == "Stop")
        {
            m_bMove = false;
        }
	}
}
