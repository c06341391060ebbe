/*
 * Drives a player gun's ammunition, firing, reloading and aim toggling through weapon states and
 * their animations. Awake sets animation layers and derives shoot and reload times from clip
 * lengths; ModifyProperties sizes the magazine and reserve and loads a magazine. Fire spends a
 * loaded round only after ActionFire has entered the fire state, and Reload enters the reload
 * state with ReloadHelper as its end action, moving rounds from reserve to magazine. A reserve of
 * -1 stands for infinite ammunition, and the four count properties store their fields through the
 * CALVEFENCommon memory-value helpers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CALVEFEN;

public class Gun : PlayerWeapon
{
	[Serializable]
	public class AudioClipSet
	{
		public AudioClip[] m_shoot;
		public AudioClip m_bolt;
		public AudioClip m_insert;
		public AudioClip m_eject;
		
		public AudioClip Shoot
		{
			get
			{
				return RandomHelper.Element(this.m_shoot);
			}
		}
	};
	[Serializable]
	public class RecoilSettings
	{
		public float m_pitchMax;
		public float m_pitchPerShot;
		public float m_pitchDecayPerSecond;
		
		public float m_rollMax;
		public float m_rollPerShot;
		public float m_rollDecayPerSecond;
	};
	
	public class State_Fire : Weapon.StateBase
	{
	};
	public class State_Reload : Weapon.StateBase
	{
	};
	public class State_SwitchAiming : Weapon.StateBase
	{
	};

	public static readonly State_Fire FireState = new State_Fire();
	public static readonly State_Reload ReloadState = new State_Reload();
	public static readonly State_SwitchAiming SwitchAimingState = new State_SwitchAiming();

	/// <summary>
	/// The field holds the helper's stored form, so read and write m_maxBullets only through this
	/// property.
	/// </summary>
	public int MaxBullets
	{
		get
		{
			return CALVEFENCommon.GetMemoryValue(this.m_maxBullets);
		}
		set
		{
			this.m_maxBullets = CALVEFENCommon.SetMemoryValue(value);
		}
	}
	public int MagSize
	{
		get
		{
			return CALVEFENCommon.GetMemoryValue(this.m_magSize);
		}
		set
		{
			this.m_magSize = CALVEFENCommon.SetMemoryValue(value);
		}
	}

	#region MonoBehaviour
	
	protected void Awake()
	{
		base.Awake();
		
		AnimationAssist assist = this.AnimController.Assist;
		if ( !this.m_sniper )
		{
			// Only guns without m_sniper set get the aim transition clips; their lengths become
			// the aim switch durations.
			AnimationState link = assist["Link"];
			link.layer = 1;
			AnimationState link2 = assist["Link2"];
			link2.layer = 1;
			
			this.m_linkTime = link.length;
			this.m_link2Time = link2.length;
			
			assist["Attack2"].layer = 2;
		}
		
		assist["Attack"].layer = 2;
		assist["Reload"].layer = 2;
		assist.animation.playAutomatically = true;
		
		// A configured shoot time wins; zero or less falls back to the Attack clip length.
		if ( this.m_shootTime <= 0f )
		{
			this.m_shootTime = assist["Attack"].length;
		}
		this.m_reloadTime = assist["Reload"].length;
		
		this.UnloadedBullets = 0;
		this.LoadedBullets = 0;
		this.MaxBullets = 0;
		this.MagSize = 1;

		if (m_infiniteBullets)
		{
			UnloadedBullets = -1;
		}

		// Falls back to the component's own audio source when none was assigned.
		if ( !audioSource &&
			audio )
		{
			audioSource = audio;
		}
	}
	
	protected void Start()
	{
		base.Start();
	}
	#endregion
	
	#region attack
	
	public bool Fire(out Projectile projectile)
	{
		projectile = null;
		
		// No round is spent when the state switch fails, since the decrement follows a successful
		// ActionFire.
		if ( this.LoadedBullets <= 0 )
		{
			return false;
		}
		
		if ( this.ActionFire(out projectile) )
		{
			this.LoadedBullets = this.LoadedBullets - 1;
			return true;
		}
		
		return false;
	}
	public bool ActionFire(out Projectile projectile)
	{
		projectile = null;
		
		string animationName;
		if ( this.m_sniper )
		{
			animationName = "Attack";
		}
		else
		{
			animationName = this.m_aiming ? "Attack2" : "Attack";
		}
		
		if ( !this.SwitchState(FireState, animationName, this.m_shootTime, null, null, true) )
		{
			return false;
		}

		this.m_fireEffect.Play(-1);
		this.m_ejectedBulletEffect.Play(-1);

		// Success does not need a projectile prefab; without one the out value stays null, and an
		// instance made here is not initialized or positioned by this method.
		if ( this.m_projectile )
		{
			projectile = (Projectile)UnityEngine.Object.Instantiate(this.m_projectile);
		}
		
		return true;
	}
	
	public bool Reload()
	{
		if ( !this.CanReload )
		{
			return false;
		}
		
		if ( !this.SwitchState(ReloadState,
			"Reload",
			this.m_reloadTime,
			null,
			this.ReloadHelper) )
		{
			return false;
		}
		
		return true;
	}
	public bool CanReload
	{
		get
		{
			// A reserve of -1 counts as non-zero, so infinite guns can reload whenever the
			// magazine is not full.
			return this.UnloadedBullets != 0 &&
				this.LoadedBullets < this.MagSize;
		}
	}

	public void FlashBullets()
	{
		if (m_infiniteBullets)
		{
			UnloadedBullets = -1;
		}
	}
	
	public void ReloadHelper()
	{
		if (m_infiniteBullets)
		{
			UnloadedBullets = -1;
		}
		// Example: magazine 30, loaded 10, reserve 50 gives min(50,30)=30, then min(30,20)=20,
		// leaving 30 loaded and 30 in reserve; with reserve -1 only the free space is filled and
		// the reserve stays -1.
		int bullets = this.UnloadedBullets < 0 ? this.MagSize : Mathf.Min(this.UnloadedBullets, this.MagSize);
		bullets = Mathf.Min(bullets, this.MagSize - this.LoadedBullets);
		this.LoadedBullets += bullets;
		if ( this.UnloadedBullets > 0 )
		{
			this.UnloadedBullets -= bullets;
		}
	}

	public void RestoreBullets()
	{
		LoadedBullets = MagSize;
		// Example: MaxBullets 180 and MagSize 30 give a full magazine plus 150 in reserve.
		UnloadedBullets = m_infiniteBullets ? -1 : MaxBullets - MagSize;
	}

	public bool FullBullets()
	{
		if (m_infiniteBullets)
		{
			return true;
		}

		if (LoadedBullets != MagSize ||
			UnloadedBullets < MaxBullets - MagSize)
		{
			return false;
		}

		return true;
	}

	public void RestoreMagBullets()
	{
		if (!m_infiniteBullets)
		{
			UnloadedBullets += MagSize;
		}
	}
	#endregion
	
	#region aiming
	
	protected override bool SwitchState(Weapon.StateBase state, string animationName, float length, Action stateStartMethod = null, Action stateEndMethod = null, bool rewindAnimation=false)
	{
		// A running fire state is dropped to idle first, so an aim switch reaches the base as if
		// from idle.
		if ( this.m_state == FireState &&
			state == SwitchAimingState  )
		{
			this.m_state = Weapon.IdleState;
		}
		return base.SwitchState(state, animationName, length, stateStartMethod, stateEndMethod, rewindAnimation);
	}
	public bool SwitchAiming()
	{
		if ( this.m_sniper )
		{
			if ( !this.SwitchState(SwitchAimingState, null, 0f) )
			{
				return false;
			}
		}
		else
		{
			if (m_aiming)
			{
				if (!SwitchState(SwitchAimingState, "Link2", m_link2Time))
					return false;
			}
			else
			{
				if (!SwitchState(SwitchAimingState, "Link", m_linkTime))
					return false;
			}
		}
		
		// The flag flips only after the state switch succeeded; View reads the new value as the
		// target of its blend.
		m_aiming = !m_aiming;

		return true;
	}
	public bool IsAiming
	{
		get
		{
			return this.m_aiming;
		}
		set
		{
			this.m_aiming = value;
		}
	}
	#endregion
	
	public override ViewSettings View
	{
		get
		{
			if ( this.State == SwitchAimingState )
			{
				// Zero-length switches, as the sniper path requests, jump straight to progress 1;
				// otherwise e.g. timer 0.1 over length 0.4 gives 0.25.
				float progress = this.StateLength == 0f ? 1f : Mathf.Clamp(this.StateTimer / this.StateLength, 0f, 1f);
				if ( this.m_aiming )
				{
					return new ViewSettings(this.m_basicView, this.m_aimingView,
						progress);
				}
				else
				{
					return new ViewSettings(this.m_aimingView, this.m_basicView,
						progress);
				}
			}
			else
			{
				return this.m_aiming ? this.m_aimingView : this.m_basicView;
			}
		}
	}
	
	public bool HasBullet
	{
		get
		{
			return this.UnloadedBullets != 0 ||
				this.LoadedBullets > 0;
		}
	}
	public int UnloadedBullets
	{
		get
		{
			return CALVEFENCommon.GetMemoryValue(this.m_unloadedBullets);
		}
		set
		{
			this.m_unloadedBullets = CALVEFENCommon.SetMemoryValue(value);
		}
	}
	public int LoadedBullets
	{
		get
		{
			return CALVEFENCommon.GetMemoryValue(this.m_loadedBullets);
		}
		set
		{
			this.m_loadedBullets = CALVEFENCommon.SetMemoryValue(value);
		}
	}
	
	public override void ModifyProperties(Dictionary<string, float> dic)
	{
		base.ModifyProperties(dic);
		
		int iValue = 0;
		if ( Weapon.ModifyProperty(dic, "maxBullets", ref iValue) )
		{
			this.MaxBullets = iValue;
		}
		if ( Weapon.ModifyProperty(dic, "magSize", ref iValue) )
		{
			this.MagSize = iValue;
		}
		Weapon.ModifyProperty(dic, "reloadTime", ref this.m_reloadTime);

		Weapon.ModifyProperty(dic, "lucky", ref this.m_luckyRate);
		
		// With no maximum configured, six magazines are used, e.g. 180 for MagSize 30; the reserve
		// is then refilled to that maximum before ReloadHelper loads the magazine from it.
		if ( this.MaxBullets <= 0 )
		{
			this.MaxBullets = 6 * this.MagSize;
		}
		this.UnloadedBullets = this.MaxBullets;
		
		// A zero reload time becomes 0.1 so the speed division below stays finite; the speed fits
		// the clip to the time, e.g. a 2 s clip over 1 s plays at speed 2.
		if ( this.m_reloadTime == 0f )
		{
			this.m_reloadTime = 0.1f;
		}
		AnimationAssist a = this.AnimController.Assist;
		a["Reload"].speed = a["Reload"].length / this.m_reloadTime;
		
		this.ReloadHelper();
	}
	public virtual List<DamageResult> GetHitObject(Ray ray)
	{
		var result = new List<DamageResult>();
		
		// Only the first entry of the hit array becomes a result, carrying m_attackPower; no hit
		// yields an empty list.
		RaycastHit[] hits = HitTest.Test(ray, StaticLayer.EnemyMask | StaticLayer.TurretMask | StaticLayer.SceneMask);
		if ( hits!= null )
		{
			result.Add(new DamageResult
			{
				hit = hits[0],
				damage = this.m_attackPower,
			});
		}
		
		return result;
	}
	
	public void OnAnimationShoot()
	{
		AudioClip clip = this.m_sound.Shoot;
		// A new shot sound is skipped while the source is still playing, so rapid fire does not
		// stack clips.
		if ( clip != null &&
			!audioSource.isPlaying )
		{
			audioSource.PlayOneShot(clip);
		}
	}
	public void OnAnimationBolt()
	{
		if ( this.m_sound.m_bolt )
		{
			audioSource.PlayOneShot(this.m_sound.m_bolt);
		}
	}
	public void OnAnimationEject()
	{
		if ( this.m_sound.m_eject )
		{
			audioSource.PlayOneShot(this.m_sound.m_eject);
		}
	}
	public void OnAnimationInsert()
	{
		if ( this.m_sound.m_insert )
		{
			audioSource.PlayOneShot(this.m_sound.m_insert);
		}
	}
	
	private bool m_aiming;
	public ViewSettings m_aimingView;
	public UnityEngine.Texture m_sniper;
	public float m_shootTime;
	public bool m_fusillade;
	public Projectile m_projectile;
	private int m_maxBullets;
	public int m_magSize;
	public float m_luckyRate;
	public bool m_infiniteBullets;
	public UnityEngine.Texture m_aimingShowSpot;
	public AudioClipSet m_sound;
	public SocketedEffect m_fireEffect;
	public SocketedEffect m_ejectedBulletEffect;
	
	private float m_reloadTime;
	private float m_linkTime;
	private float m_link2Time;
	private int m_unloadedBullets;
	private int m_loadedBullets;
	public RecoilSettings m_recoil;
	public UnityEngine.Texture m_aimingSpot;
	public float m_gainForcePerShot;
	public float m_decayForceDelay;
	public float m_maxInaccuracyAngle;
	public float m_scatterDesire;
	public AudioSource audioSource;
	public bool m_isBow;
}
