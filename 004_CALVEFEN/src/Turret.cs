using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;

/// <summary>
/// A weapon the player places from the tactics view. Its hint (the range marker) shows for a
/// moment after placing and while the tactics view asks for it.
/// </summary>
public abstract class Turret : Weapon
{
	private float m_hintTimer;
	private bool m_hintEnabled;

	public abstract void ShowHint(bool show);

	protected override void Update()
	{
		base.Update();
		if (m_hintTimer > 0f)
		{
			m_hintTimer -= Time.deltaTime;
			if (m_hintTimer <= 0f && !m_hintEnabled)
			{
				ShowHint(false);
			}
		}
	}

	/// <summary>
	/// Shows the hint for the given number of seconds.
	/// </summary>
	public void EnableHint(float time)
	{
		m_hintTimer = time;
		ShowHint(true);
	}

	public void SetHintEnabled(bool enabled)
	{
		m_hintEnabled = enabled;
		ShowHint(enabled || m_hintTimer > 0f);
	}

	/// <summary>
	/// Stands the turret at pos, upright on a surface with the given normal.
	/// </summary>
	public void Move(Vector3 pos, Vector3 normal)
	{
		transform.position = pos;
		transform.rotation = Quaternion.FromToRotation(transform.up, normal) * transform.rotation;
	}

	/// <summary>
	/// A plain turret has no hit points; blows do nothing to it.
	/// </summary>
	public virtual bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		return false;
	}

	public virtual void DestroySelf()
	{
		DestroySelf(null, null);
	}

	/// <summary>
	/// Takes the turret off the player's list at once, plays the effect and the sound, and
	/// destroys the object when the sound is over.
	/// </summary>
	public void DestroySelf(ParticleSystem effect, AudioClip sound)
	{
		Level.Instance.Player.m_layerTacticsView.turretManager.RemoveTurret(this);
		if (effect)
		{
			ParticleSystem spawnObj = Level.Instance.EffectManager.Spawn(effect, transform.position);
			if (spawnObj != null)
			{
				spawnObj.Play();
			}
		}
		float delay = 0f;
		if (sound && audio)
		{
			audio.PlayOneShot(sound);
			delay = sound.length;
		}
		enabled = false;
		Destroy(gameObject, delay);
	}

	/// <summary>
	/// Damages every turret of another team within radius, once per object, by the weapon's power.
	/// </summary>
	public static void RangeDamage(Weapon weapon, Vector3 center, float radius, Team team)
	{
		RangeDamage(weapon, weapon.m_attackPower, center, radius, team);
	}

	public static void RangeDamage(float damage, Vector3 center, float radius, Team team)
	{
		RangeDamage(null, damage, center, radius, team);
	}

	private static void RangeDamage(Actor instigator, float damage, Vector3 center, float radius, Team team)
	{
		foreach (Collider collider in HitTest.OverlapSphere_UniqueObject(center, radius, StaticLayer.TurretMask))
		{
			Turret turret = collider.transform.root.GetComponent<Turret>();
			if (turret && !turret.InSameTeam(team))
			{
				turret.TakeDamage(instigator, damage, collider.transform, collider.ClosestPointOnBounds(center));
			}
		}
	}
}
