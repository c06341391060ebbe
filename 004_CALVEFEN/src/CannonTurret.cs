/*
 * Two turret behaviours built on CapacityTurret. DirectionTurret yaws itself to a fixed angle and
 * hides its direction markers. SeekAttackTurret runs a state machine held in m_action, a bool
 * enumerator that a subclass's Update steps with MoveNext: sweep while scanning, turn toward the
 * target, fire, cool down, then scan again. Each state hands the next one to SwitchAction and ends
 * its own enumerator.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionTurret : CapacityTurret {
    public Transform[] m_direction;

    /// <summary>
    /// A string other than the three handled ones leaves the rotation unchanged, but every
    /// transform in m_direction is hidden either way.
    /// </summary>
    public void HideDirection(string strDirection)
    {
        if (strDirection == "directionLeft")
        {
            transform.eulerAngles = new Vector3(0, 270, 0);
        }
        if (strDirection == "directionRight")
        {
            transform.eulerAngles = new Vector3(0, 90, 0);
        }
        if (strDirection == "directionBack")
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        foreach(Transform tf in m_direction)
        {
            tf.gameObject.SetActive(false);
        }
    }
}

public class SeekAttackTurret : CapacityTurret {
    public float m_radius = 5;
    public float m_seekTargetInterval = 0.3f;
    public float m_AttackRotationSpeed;
    public float m_idleRotationSpeed;
    public Transform m_gun;
    public Transform m_aim;

    protected IEnumerator<bool> m_action;  
    protected float m_shootTime;


    protected void Start()
    {
        base.Start();
        m_action = Action_SeekTarget();
    }

    protected virtual void SwitchAction(IEnumerator<bool> action)
    {
        m_action = action;
    }

    /// <summary>
    /// Turns m_gun toward dest by about rotationSpeed degrees per second and returns true on
    /// arrival. Example: speed 90 and a 0.02 s frame give 1.8 degrees, so with 36 degrees left the
    /// lerp fraction is 0.05. Once the step covers the remaining angle the gun snaps to dest. Roll
    /// is zeroed after each partial step.
    /// </summary>
    protected virtual bool Aim(Quaternion dest, float rotationSpeed)
    {
        if (m_gun.rotation == dest)
        {
            return true;
        }

        float a = Quaternion.Angle(m_gun.rotation, dest);
        if (a == 0)
        {
            return true;
        }

        float lerpdt = rotationSpeed * Time.deltaTime;
        if (lerpdt >= a)
        {
            m_gun.rotation = dest;
            return true;
        }

        m_gun.rotation = Quaternion.Lerp(m_gun.rotation, dest, lerpdt / a);
        m_gun.eulerAngles = new Vector3(m_gun.eulerAngles.x, m_gun.eulerAngles.y, 0);

        return false;
    }

    protected virtual IAttackTarget SeekTarget()
    {
        IAttackTarget target = null;

        // Returns the first enemy in overlap order that is on another team and turret-attackable,
        // not the nearest one; null when none qualifies.
        Collider[] overlapSpheres = Physics.OverlapSphere(transform.position, m_radius, CALVEFEN.StaticLayer.EnemyMask);
        foreach (Collider overlapSphere in overlapSpheres)
        {
            Enemy e = overlapSphere.transform.root.GetComponent<Enemy>();
            if (null == e)
            {
                continue;
            }

            if (InSameTeam(e.Team))
            {
                continue;
            }

            if (!e.IsTurretAttackable())
            {
                continue;
            }

            target = e;
            return target;
        }

        return target;
    }

    protected virtual Quaternion ClampRotation(Quaternion rot)
    {
        // Keeps only the yaw so the gun stays level when targets sit above or below it.
        Vector3 euler = rot.eulerAngles;
        euler.x = 0;
        euler.z = 0;

        return Quaternion.Euler(euler);
    }

    protected virtual IEnumerator<bool> Action_SeekTarget()
    {
        // Declared outside the loops so scan time keeps adding up across successive sweeps.
        float timer = 0;
        while (true)
        {
            // Integer arguments give a whole-degree swing from 90 to 179, turned left or right
            // with even odds.
            float randCircle = Random.Range(90, 180);
            if (UnityEngine.Random.value < 0.5f)
            {
                randCircle = -randCircle;
            }
            Quaternion dest = Quaternion.Euler(0, m_gun.eulerAngles.y + randCircle, 0);
            while (!Aim(dest, m_idleRotationSpeed))
            {
                timer += Time.deltaTime;
                if (timer >= m_seekTargetInterval)
                {
                    timer = 0;
                    IAttackTarget target = SeekTarget();
                    if (target != null)
                    {
                        SwitchAction(Action_Aim(target));
                        yield break;
                    }
                }

                yield return true;
            }
        }
    }

    protected virtual IEnumerator<bool> Action_Aim(IAttackTarget target)
    {
        while (!target.IsDied)
        {
            // The destination is recomputed every step so the gun follows a moving target; if the
            // target dies first, the turret goes back to seeking.
            Quaternion dest = Quaternion.LookRotation(target.AttackPoint - m_aim.position);
            dest = ClampRotation(dest);
            if (Aim(dest, m_AttackRotationSpeed))
            {
                SwitchAction(Action_Fire());
                yield break;
            }

            yield return true;
        }

        SwitchAction(Action_SeekTarget());
    }

    /// <summary>
    /// The default fire only spends one step before the cooldown; ThroughTower overrides it to
    /// launch a frisbee.
    /// </summary>
    protected virtual IEnumerator<bool> Action_Fire()
    {
        yield return true;
        SwitchAction(Action_Idle());
    }

    /// <summary>
    /// Cooldown of m_shootTime seconds; afterwards the turret seeks again, so a target is
    /// reacquired before every shot.
    /// </summary>
    protected virtual IEnumerator<bool> Action_Idle()
    {
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer >= m_shootTime)
            {
                timer = 0;
                SwitchAction(Action_SeekTarget());
                yield break;
            }

            yield return true;
        }
    }
}
