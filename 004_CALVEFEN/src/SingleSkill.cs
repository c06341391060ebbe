/*
 * Adds target search to Skill. FindTarget walks m_lstTargetPriority in order and returns the first
 * category that yields a target, and each Seek method filters by a distance band around the user.
 * The turret, protection and enemy searches return the nearest candidate strictly inside the band.
 * The player search returns the single player if it is alive, in range and free. Its own
 * SkillTargetPriority, with E_Enemy in place of E_Fence, hides the Skill enum inside this class
 * and its subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SingleSkill : Skill
{
    public enum SkillTargetPriority
    {
        E_NONE = 0,
        E_Turret,
        E_Enemy,
        E_Protection,
        E_Player,
    }

    /// <summary>
    /// Order matters because earlier entries win; an empty or null list makes FindTarget return
    /// null.
    /// </summary>
    public List<SkillTargetPriority> m_lstTargetPriority = new List<SkillTargetPriority>();

    protected IAttackTarget FindTarget(float minRadius, float maxRadius)
    {
        IAttackTarget target = null;

        if (m_lstTargetPriority != null && m_lstTargetPriority.Count > 0)
        {
            foreach (SkillTargetPriority priority in m_lstTargetPriority)
            {
                switch (priority)
                {
                    case SkillTargetPriority.E_Turret:
                        target = SeekTurret(minRadius, maxRadius);
                        if (target == null)
                        {
                            // continue moves to the next priority; break only leaves the switch,
                            // and the check below then ends the loop.
                            continue;
                        }
                        break;
                    case SkillTargetPriority.E_Protection:
                        target = SeekProtection(minRadius, maxRadius);
                        if (target == null)
                        {
                            continue;
                        }
                        break;
                    case SkillTargetPriority.E_Player:
                        target = SeekPlayer(minRadius, maxRadius);
                        if (target == null)
                        {
                            continue;
                        }
                        break;
                    case SkillTargetPriority.E_Enemy:
                        target = SeekEnemy(minRadius, maxRadius);
                        if (target == null)
                        {
                            continue;
                        }
                        break;
                }
                // E_NONE and unlisted values skip the switch and leave target null, so the search
                // goes on.
                if (target != null)
                {
                    break;
                }
            }
        }
        return target;
    }

    protected IAttackTarget SeekPlayer(float minRadius, float maxRadius)
    {
        if (Level.Instance.Player == null)
        {
            return null;
        }
        Vector3 t = Level.Instance.Player.transform.position;
        t.y = 0;
        float distance = Vector3.Distance(User.transform.position, t);
        // The player's range is inclusive at both ends, whereas the other seekers need a distance
        // strictly inside the band.
        if (distance > maxRadius || distance < minRadius)
        {
            return null;
        }
        if (Level.Instance.Player.IsDied)
        {
            return null;
        }
        // A player in any position type other than POSITION_FREE is never picked.
        if (Level.Instance.Player.PlayerPositionType != PlayerController.PLAYER_POSITION.POSITION_FREE)
        {
            return null;
        }
        return Level.Instance.Player;
    }

    protected IAttackTarget SeekProtection(float minRadius, float maxRadius)
    {
        IAttackTarget target = null;
        // Starting the best distance at maxRadius both caps the band and keeps the nearest: with
        // band 2..10, candidates at 5 and then 3 end with the one at 3.
        float minDistance = maxRadius;

        foreach (IProtectTarget protect in Level.Instance.ProtectTargets)
        {
            if (protect.IsDied)
            {
                continue;
            }
            float dis = Vector3.Distance(protect.Position, User.transform.position);
            if (minRadius < dis && dis < minDistance)
            {
                target = protect;
                minDistance = dis;
            }
        }
        return target;
    }

    protected IAttackTarget SeekEnemy(float minRadius, float maxRadius)
    {
        IAttackTarget target = null;
        float minDistance = maxRadius;

        foreach (Actor actor in Level.Instance.Actors)
        {
            // Only Enemy actors outside the user's team count; each is cast to IAttackTarget, so
            // the cast throws for any Enemy that does not implement it.
            if (!(actor is Enemy) || User.InSameTeam(actor.Team))
            {
                continue;
            }
            IAttackTarget enemy = (IAttackTarget)actor;
            if (enemy.IsDied)
            {
                continue;
            }
            float dis = Vector3.Distance(enemy.Position, User.transform.position);
            if (minRadius < dis && dis < minDistance)
            {
                target = enemy;
                minDistance = dis;
            }
        }
        return target;
    }

    protected virtual IAttackTarget SeekTurret(float minRadius, float maxRadius)
    {
        IAttackTarget target = null;
        float minDistance = maxRadius;

        // Turrets come from the player's tactics view layer, and only MechanicalTurret ones are
        // considered; distance is measured from this skill's transform, not the user's.
        PlayerController.TacticsViewLayer tacticsViewLayer = Level.Instance.Player.m_layerTacticsView;
        foreach (Turret turret in tacticsViewLayer.Turrets)
        {
            if (turret is MechanicalTurret)
            {
                IAttackTarget attackTarget = (IAttackTarget)turret;
                if (attackTarget == null || attackTarget.IsDied)
                {
                    continue;
                }

                float dis = Vector3.Distance(attackTarget.Position, transform.position);
                if (minRadius < dis && dis < minDistance)
                {
                    target = attackTarget;
                    minDistance = dis;
                }
            }
        }
        return target;
    }
}
