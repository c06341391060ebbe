/*
 * Ranged attack for an AI pawn with a cooldown: CheckTrigger needs a live target within
 * m_attackRadius and more than m_inerval seconds since the last start. Process first plays a walk
 * animation while turning toward the target, then plays the attack animation while tracking it.
 * The events "Project1" to "Project3" each spawn a projector from the right or left launch
 * transform, with its speed scaled by the distance to the target.
 */
using System.Collections;
using UnityEngine;

public class ProjectSkill : Skill
{
    public PumpkinHeadProjector m_Projector;
    public Transform m_attackTrans;
    public Transform m_attackTransLeft;
    public string m_animationName = "Skill";
    public float m_inerval = 10f;
    public float m_attackRadius = 8;
    public float m_attackPower = 15f;

    /// <summary>
    /// Not serialized, so it starts at zero on each instance, and the first use waits only for real
    /// time since startup to pass m_inerval.
    /// </summary>
    [System.NonSerialized]
    public float m_timeCount;
    

    private float m_launchForce = 11.0f;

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
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn == null || pawn.AttackTarget == null || pawn.AttackTarget.Equals(null))
        {
            return false;
        }

        float distance = Vector3.Distance(pawn.AttackTarget.Position, User.transform.position);
        if (distance > m_attackRadius)
        {
            return false;
        }

        // The test is strictly greater: a start at time 20 with interval 10 allows the next
        // trigger only after 30.
        if (Time.realtimeSinceStartup > m_timeCount + m_inerval)
        {
            return true;
        }

        return false;
    }

    public override void OnSkillStart()
    {
        base.OnSkillStart();

        m_timeCount = Time.realtimeSinceStartup;
    }

    public override IEnumerable Process()
    {
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.StopNav();

            //准备动作

            pawn.AnimController.Play(pawn.AnimController.RandomWalk, 1f, 0.3f);
            // SpeedValue runs from 0 to this angle at rate 200, and each tick's delta is applied
            // as yaw; the loop yields while Tick returns true.
            float angle = pawn.Angle(pawn.AttackTarget.Position);
            CALVEFEN.SpeedValue sv = new CALVEFEN.SpeedValue(
                0, angle, 200,
                delegate (float value, float delta)
                {
                    User.transform.Rotate(0, delta, 0);
                    return true;
                });
            while (sv.Tick(Time.deltaTime))
            {
                yield return null;
            }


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
        if (name == "Project1")
        {
            Project(m_attackTrans);
        }
        else if (name == "Project2")
        {
            Project(m_attackTransLeft);
        }
        else if (name == "Project3")
        {
            Project(m_attackTrans);
        }
    }

    private void Project(Transform trans)
    {
        PumpkinHead pumpkinHead = GetUser<PumpkinHead>();
        // Projection needs a PumpkinHead user because it copies that user's turret damage rate.
        if (pumpkinHead == null || pumpkinHead.AttackTarget == null || pumpkinHead.AttackTarget.Equals(null))
        {
            return;
        }
        float distance = Vector3.Distance(base.transform.position, pumpkinHead.AttackTarget.Position);

        // Distance 4 with radius 8 gives 0.5, so the launch speed is 11 * 0.5 = 5.5 along the
        // transform's forward.
        float factor = distance / m_attackRadius;

        PumpkinHeadProjector projector = (PumpkinHeadProjector)Object.Instantiate(m_Projector, trans.position, trans.rotation);
        projector.Team = User.Team;
        projector.m_attackPower = m_attackPower;
        projector.m_turretDamegeRate = pumpkinHead.m_turretDamegeRate;
        projector.m_velocity = trans.forward * m_launchForce * factor;

        Debug.DrawRay(trans.position, trans.forward * 10, Color.green);
    }
}
