using UnityEngine;
using CALVEFEN;

/// <summary>
/// 漂移物体的基类.
/// </summary>
public class Projectile : Actor
{
	/// <summary>
	/// Units within this distance of the impact point take damage when the shot explodes.
	/// </summary>
	public float m_damageRadius;
	public ParticleSystem m_explosionEffect;
	public AudioClip[] m_explosionSounds;
	public AudioClip m_flySound;

	// 发射该物体的武器.
	private Weapon m_weapon;

	/// <summary>
	/// 在帧开始前执行.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// Set the default properties.
		gameObject.AddComponent<AudioSource>();
		this.audio.playOnAwake = false;
	}

	private Vector3 m_rigidbodyAngularVelocity;
	private Vector3 m_rigidbodyVelocity;
    /// <summary>
    /// 获取或设置该物体是否暂停.
    /// </summary>
    public override bool Pause {
        get {
            return !this.enabled;
        }
        set {
            this.enabled = !value;
            if (this.rigidbody) {
                // Velocities are stored on pause and written back on resume, so the shot continues
                // with the motion it had.
                if (value) {
                    m_rigidbodyAngularVelocity = this.rigidbody.angularVelocity;
                    m_rigidbodyVelocity = this.rigidbody.velocity;
                    this.rigidbody.isKinematic = value;
                } else {
                    this.rigidbody.isKinematic = value;
                    this.rigidbody.angularVelocity = m_rigidbodyAngularVelocity;
                    this.rigidbody.velocity = m_rigidbodyVelocity;
                }
            }
        }
    }
	
	/// <summary>
	/// 在第一次帧更新之前执行.
	/// </summary>
	protected override void Start() {
		if (m_flySound) {
			this.audio.PlayOneShot(m_flySound);
		}
	}

	public virtual void Initialize(Weapon weapon, Vector3 position, Quaternion ratation) {
		m_weapon = weapon;
		// The weapon must not be null. The shot takes its team from the weapon, and that team
		// decides who it can damage.
		Team = weapon.Team;
	}

	/// <summary>
	/// 获取发射该物体的武器.
	/// </summary>
	protected Weapon Projector {
		get {
			return m_weapon;
		}
	}

	/// <summary>
	/// 爆炸该物体, 并删除.
	/// </summary>
	protected void ExplodeAndDestroySelf() {
		// Player shots damage enemies and turrets. Any other team's shots damage the player with
		// the weapon's attack power. Initialize must have run first, or Projector is null.
		if (Team == global::Team.Player) {
            Enemy.RangeDamage(Projector, transform.position, m_damageRadius, Team);
            Turret.RangeDamage(Projector, transform.position, m_damageRadius, Team);
		} else {
            PlayerController.RangeDamage(Projector.m_attackPower, transform.position, m_damageRadius, Team);
        }
		DestroySelf();
	}

	/// <summary>
	/// 摧毁该物体.
	/// </summary>
	protected void DestroySelf() {
		DestroySelf(m_explosionEffect, RandomHelper.Element(m_explosionSounds));
	}

	/// <summary>
	/// 安静的摧毁该物体.
	/// </summary>
	protected void DestroySelfSilently() {
		DestroySelf(null, null);
	}

	/// <summary>
	/// 摧毁该物体.
	/// </summary>
	protected void DestroySelf(ParticleSystem effect, AudioClip sound) {
		// Calc destroy wait time.
		float effectDuration = effect ? effect.duration : 0.0f;
		float soundDuration = sound ? sound.length : 0.0f;

		// Disable the renderers.
		foreach (Renderer renderer in transform.GetComponentsInChildren<Renderer>()) {
			// Renderers are hidden rather than destroyed, because the object must stay alive until
			// its explosion sound has finished.
			renderer.enabled = false;
		}
		if (this.renderer) {
			this.renderer.enabled = false;
		}

		// Play effect when this projectile exploded.
		if (effect) {
            ParticleSystem spawnObj = Level.Instance.EffectManager.Spawn(effect, transform.position);
            if (spawnObj != null)
            {
                spawnObj.Play();
            }
		}

		// Play sound when this projectile exploded.
		if (sound) {
			this.audio.PlayOneShot(sound);
		}

		// Disable the physics system because other objects can't collide this object.
		if (this.rigidbody) {
			// Removing the rigidbody and collider stops the shot moving and stops it hitting
			// anything else.
			Destroy(this.rigidbody);
		}

		// Remove the collider.
		if (this.collider) {
			Destroy(this.collider);
		}

		// Destory parent object after effect.
        Destroy(this.gameObject, Mathf.Max(effectDuration, soundDuration));
        // The script is removed at once, so its own logic cannot run again while the object
        // lingers.
        Destroy(this);
    }
}
