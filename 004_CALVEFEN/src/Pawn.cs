/*
 * A damageable actor that holds HP, an optional blood bar under a child named UISlot, a list of
 * recent attackers and a list of buffs. TakeDamage records the hit part and the attacker, then
 * lowers HP through SetHp and routes hits that are survived to OnDamage. SetHp calls OnDeath when
 * HP reaches 0. Update prunes attackers that are destroyed, dead or farther than m_fThreatenArea,
 * mirrors HP onto the bar, and drops buffs whose Tick returns true. Max HP is m_maxHp plus
 * m_addHp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Pawn : Actor
{
	/// <summary>
	/// Must be above 0, or Awake throws.
	/// </summary>
	public int m_maxHp;
	
	protected int m_addHp;
	protected int m_maxHpReal;
	
	protected CALVEFEN.Weapon m_hitWeapon;
	protected Vector3 m_vecHitFrom = Vector3.zero;
	
	protected bool m_bNoPlayHurtAnim = false;
	
	/// <summary>
	/// Attackers farther than this distance are dropped from the instigator list on each Update.
	/// </summary>
	public float m_fThreatenArea = 3.5f;
	
	protected float m_hp;
	protected float m_totalDamage;
	
	/// <summary>
	/// ALERT: Don't access directly, use Enemy.HitPart as a replacement
	/// </summary>
	protected string m_strHitPart = "Bip01 Pelvis";
	
	protected UISlot m_uiSlot;
	
	private ProgressBar m_bloodBar;
	
	/// <summary>
	/// Actors that recently damaged this pawn, each held once.
	/// </summary>
	private List<Actor> m_lstAttackInstigator = new List<Actor>();
	
	private List<Buff> m_lstBuff = new List<Buff>();
	
	public List<Actor> AttackInstigator { get { return m_lstAttackInstigator; } }
	
	public Vector3 HitFrom { get { return m_vecHitFrom; } set { m_vecHitFrom = value; } }
	
	public string HitPart { get { return m_strHitPart; } set { m_strHitPart = value; } }
	
	public CALVEFEN.Weapon HitWeapon { get { return m_hitWeapon; } set { m_hitWeapon = value; } }	
	
	protected override void Awake()
	{
		base.Awake();
		
		if(m_maxHp <= 0)
		{
			throw new System.ArgumentException(string.Format("Max HP of '{0}' must > 0", gameObject.name));
		}
		
		m_hp = m_maxHp;
		
		Transform t = transform.Find("UISlot");
		if(t)
		{
			m_uiSlot = t.GetComponent<UISlot>();
			m_bloodBar = m_uiSlot.Bar;
			if(m_bloodBar)
			{
				m_bloodBar.MaxValue = m_maxHp + m_addHp;
				m_bloodBar.Value = m_hp;
			}
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_hp = m_maxHp;
		
		Transform t = transform.Find("UISlot");
		if(t)
		{
			m_uiSlot = t.GetComponent<UISlot>();
			m_bloodBar = m_uiSlot.Bar;
			if(m_bloodBar)
			{
				m_bloodBar.MaxValue = m_maxHp + m_addHp;
				m_bloodBar.Value = m_hp;
			}
		}
	}
	
	public void AddBuff(Buff buff)
    {
        if (buff == null)
            return ;
        
        // The pawn takes the buff as its owner; Update removes it once its Tick returns true.
        buff.Owner = this;
        m_lstBuff.Add(buff);
    }
    
    public List<Buff> GetAllBuff()
    {
    	return m_lstBuff;
    }
	
	private void ProcessThreatenArea()
	{
		// Remove out of my area instigator
		for(int i = m_lstAttackInstigator.Count - 1; i >= 0; --i)
		{
			// Walking backward lets RemoveAt run without skipping the next entry.
			Actor instigator = m_lstAttackInstigator[i];
			// The == null test also matches Unity objects that have been destroyed.
			if(instigator == null)
			{
				m_lstAttackInstigator.RemoveAt(i);
			}
			// Is died
			else if(instigator is Pawn && ((Pawn)instigator).IsDied)
			{
				m_lstAttackInstigator.RemoveAt(i);           
			}
			else
			{
				float distance = Vector3.Distance(transform.position, instigator.transform.position);
				if(distance > m_fThreatenArea)
				{
					m_lstAttackInstigator.RemoveAt(i);
				}
			}
		}		
	}
	
	protected override void Update()
	{
		ProcessThreatenArea();
		
		if(m_bloodBar)
		{
			m_bloodBar.Value = m_hp;
		}
		
		base.Update();
		
		// RemoveAll calls Tick on every buff once per frame and drops those that return true.
		m_lstBuff.RemoveAll(buff => buff.Tick());         
	}
	
	private void AddAttackInstigator(Actor attackInstigator)
	{
		if(attackInstigator == null)
		{
			return;
		}
		
		// Remove out of my area instigator
		for(int i = m_lstAttackInstigator.Count - 1; i >= 0; --i)
		{
			// The same backward pass cleans out destroyed and dead entries and stops at an
			// existing match, so no actor is added twice.
			Actor instigator = m_lstAttackInstigator[i];
			// Has destroyed
			if(instigator == null)
			{
				m_lstAttackInstigator.RemoveAt(i);
			}
			// Is died
			else if(instigator is Pawn && ((Pawn)instigator).IsDied)
			{
				m_lstAttackInstigator.RemoveAt(i);           
			}
			// Alreay exist
			else if(instigator == attackInstigator)
			{
				return;
			}
		}
		
		// Not exist, add
		m_lstAttackInstigator.Add(attackInstigator);
	}

	public Actor GetNearestAttackInstigator()
	{
		// Returns null when the list is empty or every entry is destroyed or dead.
		float nearestDisance = float.MaxValue;
		Actor nearestInstigator = null;
		
		if(null == m_lstAttackInstigator)
		{
			return nearestInstigator;
		}
		
		foreach(Actor instigator in m_lstAttackInstigator)
		{
			if(instigator == null)
			{
				continue;
			}
			// Is died
			else if(instigator is Pawn && ((Pawn)instigator).IsDied)
			{
				continue;           
			}
			
			float distance = Vector3.Distance(transform.position, instigator.transform.position);
			if(distance < nearestDisance)
			{
				nearestDisance = distance;
				nearestInstigator = instigator;
			}			
		}			
		
		return nearestInstigator;
	}
	
	public virtual Vector3 AttackPoint
	{
		get
		{			
			return transform.position;
		}
	}
	
	/// <summary>
	/// Take Damage
	/// </summary>
	/// <returns>
	/// Died / Not Died
	/// </returns>
	public virtual bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		// A null part falls back to the pelvis bone name.
		HitPart = part != null ? part.name : "Bip01 Pelvis";
		AddAttackInstigator(Instigator);
		
		// A zero or negative power only records the attacker and the part, then reports IsDied.
		if(attackPower > 0.0f)
		{
			if(HitFrom == Vector3.zero)
			{
				// An unset hit direction defaults to the player's position.
				HitFrom = Level.Instance.Player.Position;
			}
			m_totalDamage += attackPower;
            // With Hp 10 and power 4, SetHp(6) returns true and the pawn is alive, so OnDamage
            // runs and false is returned with HitFrom and the weapon kept. With power 15, HP
            // clamps to 0, SetHp calls OnDeath, and the code below clears the hit data and returns
            // true.
            if (SetHp(Hp - attackPower) && !IsDied)
            {
                OnDamage(part);
                return false;
            }
			
			m_vecHitFrom = Vector3.zero;
			m_hitWeapon = null;
		}

        return IsDied;
	}

    protected virtual void OnDamage(Transform part)
	{
		
	}
	
	protected virtual void OnDeath()
	{
		// The default death destroys the GameObject; FireDog and Ghost override it.
		GameObject.Destroy(gameObject);
	}
	
	public override bool Pause
	{
		set
		{
			if(Pause == value)
			{
				return;
			}
			
			base.Pause = value;
			
			if(m_uiSlot)
			{
				// Copies this component's enabled flag, as base.Pause left it, onto the slot and
				// the bar.
				m_uiSlot.enabled = enabled;
			}
			
			if(m_bloodBar)
			{
				m_bloodBar.enabled = enabled;
			}
		}
	}
	
	public virtual float Hp
	{
		get { return m_hp; }
	}
	
	public virtual float MaxHp
	{
		get { return m_maxHp + m_addHp; }
	}
	
	public bool IsFullHp
	{
		// Truncates HP and ignores m_addHp, so 99.7 out of 100 does not count as full.
		get { return (int)m_hp == m_maxHp; }
	}
	
	public float TotalDamage
	{
		get { return m_totalDamage; }
	}
	
	protected virtual void SetAddHp(int value)
	{
		m_addHp = value;
		m_maxHpReal = m_maxHp+m_addHp;
		
		// Finds the slot and bar again so the bar's maximum includes the new bonus.
		Transform t = transform.Find("UISlot");
		if(t)
		{
			m_uiSlot = t.GetComponent<UISlot>();
			m_bloodBar = m_uiSlot.Bar;
			if(m_bloodBar)
			{
				m_bloodBar.MaxValue = m_maxHp + m_addHp;
				m_bloodBar.Value = m_hp;
			}
		}
	}
	
	public void SetMaxHP(int value)
	{
		m_maxHp = value;
		// HP itself is left unchanged; only the bar is rescaled.
		if(m_bloodBar)
		{
			m_bloodBar.MaxValue = m_maxHp + m_addHp;
			m_bloodBar.Value = m_hp;
		}
	}

    /// <summary>
    /// Sets the HP.
    /// </summary>
    /// <returns>
    /// On real change result.
    /// </returns>
    public virtual bool SetHp(float value)
	{       		
		// Negative values clamp to 0. The equality test runs before the clamp to MaxHp, so a value
		// above MaxHp returns true even when HP is already at MaxHp.
		float newhp = value < 0.0f ? 0.0f : value;
		
		if(m_hp == newhp)
		{
			return false;
		}
		
		if(newhp > MaxHp)
		{
			newhp = MaxHp;
		}
		
        m_hp = newhp;
        // OnDeath fires only on the change to 0; a later SetHp(0) stops at the equality test and
        // returns false.
        if (newhp == 0.0f)
        {
            OnDeath();
        }
		
        return true;
    }
	
	public virtual void RestoreHp()
	{		
		SetHp(MaxHp);
	}
	
	public float HpPercent
	{
		get
		{
			// Ratio of HP to MaxHp, kept within 0..1; 30 of 120 gives 0.25.
			return Mathf.Clamp01(m_hp / (float)(m_maxHp + m_addHp));
		}
	}
	
    public virtual bool IsDied
	{
		get { return m_hp <= 0.0f; }
	}
	
	public float HP
	{
		get { return m_hp; }
	}
	
	protected ProgressBar BloodBar
	{
		get { return m_bloodBar; }
	}
	
	public UISlot UiSlot
	{
		get { return m_uiSlot; }
	}
	
	public virtual bool TakeDamageFromWeapon(Actor Instigator, CALVEFEN.Weapon weapon, float damage, Transform part, Vector3 point)
	{
		return false;
	}
	
	public virtual bool IsTurretAttackable()
	{		
		return false;
	}
}
