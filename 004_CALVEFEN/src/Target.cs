/*
 * A protectable target on the player's team that takes damage, shows breakdown effects as its
 * health falls, and on death is hidden and replaced by a wreck instead of being destroyed. A
 * static counter records how many targets have fallen since its last reset, and each death that is
 * not real raises OnTargetDeath, which Start wires to the player's ContinueLayerEx handler.
 * OnReborn removes the wreck, reactivates the target, restores health and applies a shield prop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALVEFEN.Gui;

public class Target : Pawn, IAttackTarget, IProtectTarget, IEnemyTarget
{
	#region MonoBehaviour

	protected override void Awake()
	{
		// avoid damaged be cached
		this.transform.parent = null;
		
		base.Awake();
		this.m_team = Team.Player;
		// The level's targets all stand at its start; the count a lost level left is cleared.
		s_deathCount = 0;
	}
	protected override void Start()
	{
		// An unset radius is taken from the larger horizontal extent of the collider, else the
		// renderer; extents of 1.5 by 0.8 give 1.5.
		if ( this.m_entityRadius <= 0f )
		{
			if ( this.collider )
			{
				this.m_entityRadius = Mathf.Max(this.collider.bounds.extents.x, this.collider.bounds.extents.z);
			}
			else if ( this.renderer )
			{
				this.m_entityRadius = Mathf.Max(this.renderer.bounds.extents.x, this.renderer.bounds.extents.z);
			}
		}
		
		this.OnTargetDeath += Level.Instance.Player.ContinueLayerEx.OnTargetDeath;

		// A carving obstacle makes navigation agents path around the target.
		NavMeshObstacle obstacle = this.gameObject.AddComponent<NavMeshObstacle>();
		obstacle.carving = true;
		obstacle.radius = 1.2f;
		obstacle.height = 2.7f;
	}

	public override bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		// While Protected, damage is ignored and no effects play.
		if ( this.Protected )
		{
			return false;
		}

		bool ret = base.TakeDamage(Instigator, attackPower, part, point);
		if ( this.m_damageEffect != null )
		{
			this.m_damageEffect.Play();
		}
		if ( this.m_breakdownEffect != null &&
			this.HpPercent <= this.m_breakdownHpPercent )
		{
			if ( !this.m_breakdownEffect.gameObject.activeInHierarchy )
			{
				this.m_breakdownEffect.gameObject.SetActive(true);
				this.m_breakdownEffect.Play();
			}
			// The breakdown clip is scrubbed to a pose: threshold 0.5 and 25% health give
			// normalized time 0.5, zero health gives 1; enabling, sampling and disabling the state
			// poses it without playing it.
			Animation anim = this.m_breakdownEffect.animation;
			AnimationState state = anim["A_Target"];
			state.normalizedTime = 1f - this.HpPercent / this.m_breakdownHpPercent;
			state.enabled = true;
			anim.Sample();
			state.enabled = false;
		}
		return ret;
	}
	protected override void OnDeath()
	{
		this.OnDeath(false);
	}
	public void OnDeath(bool realDeath)
	{
		// A real death resets the counter and runs the base death; otherwise the target only
		// hides, so OnReborn can bring it back.
		if ( realDeath )
		{
			s_deathCount = 0;
			base.OnDeath();
			return;
		}
		++s_deathCount;
		
		// Raised without a null check, so it relies on the handler attached in Start.
		this.OnTargetDeath(this);

		this.gameObject.SetActive(false);
		
		if ( this.m_destroyedObject )
		{
			Transform trans = (Transform)MonoBehaviour.Instantiate(this.m_destroyedObject);
			trans.position = this.transform.position;
			
			this.m_destroyedIntance = trans.gameObject;
		}
	}
	
	public override void OnReborn()
	{
		// The shield prop is created before the target is restored and used after.
		ClickProp shield = ClickProp.Create("TargetShield", Level.Instance.Player);
		
		GameObject.Destroy(this.m_destroyedIntance);
		
		this.gameObject.SetActive(true);
		
		this.RestoreHp();

		shield.Use();
		s_deathCount = 0;
	}
	#endregion
	
	#region Property
	
	public int MaxHp
	{
		get
		{
			return this.m_maxHp;
		}
	}
	
	public int Priority
	{
		get
		{
			return this.m_priority;
		}
	}
	public Transform ShieldSocket
	{
		get
		{
			return this.m_shieldSocket;
		}
	}
	#endregion
	public GuiBloodBar ScreenHint { get; set; }

	#region implement of IProtectTarget

	public bool Protected { get; set; }

	public override void RestoreHp()
	{
		// Nothing else happens when SetHp reports failure; the breakdown effect is hidden only
		// once health is back above its threshold.
		if (!SetHp(MaxHp))
			return;

		if (this.m_breakdownEffect != null &&
			this.HpPercent > this.m_breakdownHpPercent &&
			this.m_breakdownEffect.gameObject.activeInHierarchy)
		{
			this.m_breakdownEffect.Stop();
			this.m_breakdownEffect.gameObject.SetActive(false);
		}
	}

	public bool Invincible { get; set; }

	#endregion

	#region implement of IAttackTarget

	public Vector3 Position
	{
		get
		{
			return this.transform.position;
		}
	}
	public float EntityRadius
	{
		get
		{
			return this.m_entityRadius;
		}
	}
	public override Vector3 AttackPoint
	{
		get
		{
			return this.transform.position;
		}
	}
	public bool TakeDamage(Actor Instigator, float attackPower, Vector3 point)
	{
		return this.TakeDamage(Instigator, attackPower, null, point);
	}
	#endregion
	
	#region static method
	
	public static int DeathCount
	{
		get
		{
			return s_deathCount;
		}
	}
	public static void RangeDamage(float damage,
		Vector3 center,
		float radius,
		Team team)
	{
		// Each object is found once; every target not on the given team takes the damage with no
		// instigator, located at the blast centre.
		IEnumerable<Collider> enemies = CALVEFEN.HitTest.OverlapSphere_UniqueObject(center, radius, CALVEFEN.StaticLayer.TargetMask);
		foreach ( Collider enemy in enemies )
		{
			Target target = enemy.transform.root.GetComponent<Target>();
			if ( target &&
				!target.InSameTeam(team) )
			{
				target.TakeDamage(null, damage, center);
			}
		}
	}
	#endregion

	#region implement of IEnemyTarget

	float IEnemyTarget.HpPercent
	{
		get
		{
			return this.HpPercent;
		}
	}

	float IAttackTarget.HP
	{
		get
		{
			return this.HP;
		}
	}

	#endregion
	
	public bool m_critical;
	public int m_priority;
	public float m_entityRadius;
	public ParticleSystem m_damageEffect;
	public ParticleSystem m_breakdownEffect;
	public float m_breakdownHpPercent;
	public Transform m_destroyedObject;
	public Transform m_shieldSocket;
	
	private GameObject m_destroyedIntance;

	public System.Action<Target> OnTargetDeath;

	private static int s_deathCount = 0;
}
