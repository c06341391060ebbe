/*
 * Claw attack on a cooldown for an AI pawn: it triggers once m_inerval seconds have passed since
 * the last start and the target is within m_attackRadius. When the user is a Ghost, OnSkillStart
 * also shows its effect and calls Hide(false). Process plays the animation while facing the
 * target. The "LeftAttack" and "RightAttack" events sphere-cast under the matching hand, damage
 * each player root hit and put a fresh EyeBuff on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClawSkill : SingleSkill
{
	public Transform m_tranCheckCupsuleLeft;
	public Transform m_tranCheckCupsuleRight;
	public string m_animationName = "Skill";
	public float m_attackRadius = 4f;
	public float m_attackPower = 20f;
	public float m_damageRadius = 1f;
	public float m_inerval = 10f;
	public float m_eyeScreenTime = 4f;

	/// <summary>
	/// Zero until the first start, so the cooldown check passes once real time since startup
	/// reaches m_inerval, e.g. 10 seconds in.
	/// </summary>
	private float m_timeCount = 0f;
	
	public override void Init()
    {
        base.Init();

		m_attackPower *= Level.Instance.EnemyAttackPowerFactor;

        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.AnimController.SetLayer(m_animationName, 3);
        }
    }

	
    public override bool CheckTrigger()
    {
		// This uses real time rather than scaled game time, so changing Time.timeScale does not
		// slow or stop the cooldown.
		if (Time.realtimeSinceStartup - m_timeCount < m_inerval)
		{
			return false;
		}

        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            if (pawn.AttackTarget == null || pawn.AttackTarget.Equals(null))
            {
                return false;
            }

            float distance = Vector3.Distance(pawn.AttackTarget.Position, User.transform.position);
            // Unlike AttackSkill, the range test here is inclusive and no buff is needed.
            if (distance <= m_attackRadius)
            {
                return true;
            }
        }

        return false;
    }
	
    public override void OnSkillStart()
    {
		base.OnSkillStart();
		
		m_timeCount = Time.realtimeSinceStartup;

        Ghost ghost = GetUser<Ghost>();
        if (ghost != null)
        {
            ghost.ShowEffect();
            ghost.Hide(false);
        }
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

                yield return null;
            }
        }

        yield return null;
	}

    public override void OnAnimation(string name)
    {
        if (name == "LeftAttack" || name == "RightAttack")
        {
			Transform tran = (name == "LeftAttack") ? m_tranCheckCupsuleLeft : m_tranCheckCupsuleRight;

			Vector3 pos = tran.position;
			// Uses a fixed start height of 3 with a 10-unit downward sweep, as in AttackSkill.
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
                if (!hitRoots.Add(hit.transform.root))
                {
                    continue;
                }
                // Only players are handled, so turrets caught by the mask take no damage from a
                // claw.
                var player = hit.transform.root.GetComponent<PlayerController>();
                if (player != null)
                {
                    player.TakeDamage(User, m_attackPower, null, hit.point);
                    // Existing EyeBuff entries are removed first, so a hit leaves one EyeBuff with
                    // the full m_eyeScreenTime instead of stacking.
                    player.GetAllBuff().RemoveAll(delegate(Buff buff) { return buff is EyeBuff; });
                    player.AddBuff(new EyeBuff()
                    {
                        Duration = this.m_eyeScreenTime
                    });
                }
            }
        }
	}
}
