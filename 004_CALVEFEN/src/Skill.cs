/*
 * Base for pawn skills: it holds the using pawn and a target list, and offers typed lookups that
 * return null or skip entries of the wrong type. It declares the hooks that subclasses fill in:
 * Init, CheckTrigger, OnSkillStart, the Process iterator, OnAnimation and OnSkillEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Skill : MonoBehaviour
{
    public enum SkillTargetPriority
    {
        E_NONE = 0,
        E_Turret,
        E_Fence,
        E_Protection,
        E_Player,
    }

    protected Pawn m_user;
    public Pawn User
    {
        get { return m_user; }
        set { m_user = value; }
    }

    protected List<Pawn> m_targets;
    public List<Pawn> Targets
    {
        get { return m_targets; }
        set { m_targets = value; }
    }

    /// <summary>
    /// Returns null rather than throwing when the user is not a T, which lets subclasses run
    /// pawn-specific steps only for matching users.
    /// </summary>
    protected T GetUser<T>() where T : Pawn
    {
        if (m_user is T)
        {
            return m_user as T;
        }
        return null;
    }

    protected T[] GetTargets<T>() where T : Pawn
    {
        List<T> targets = new List<T>();
        foreach (Pawn target in m_targets)
        {
            if (target is T)
            {
                targets.Add(target as T);
            }
        }
        return targets.ToArray();
    }

    /// <summary>
    /// Returns the first T in list order.
    /// </summary>
    protected T GetTarget<T>() where T : Pawn
    {
        foreach (Pawn target in m_targets)
        {
            if (target is T)
            {
                return target as T;
            }
        }
        return null;
    }

    public virtual void Init()
    {

    }

    public abstract IEnumerable Process();

    public virtual void OnAnimation(string name)
    {
    }

    public virtual void OnSkillStart()
    {
    }

    public virtual void OnSkillEnd()
    {
    }

    public abstract bool CheckTrigger();
}
