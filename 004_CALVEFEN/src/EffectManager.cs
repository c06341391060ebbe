using UnityEngine;

/// <summary>
/// Spawns copies of particle-effect prefabs for the level; each copy removes itself after the
/// effect's duration. No prefab, no copy (null).
/// </summary>
public class EffectManager
{
	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position)
	{
		if (prefab == null)
		{
			return null;
		}
		ParticleSystem effect = (ParticleSystem)Object.Instantiate(prefab, position, prefab.transform.rotation);
		Object.Destroy(effect.gameObject, prefab.duration);
		return effect;
	}

	/// <summary>
	/// The copy sits at parent's position as its child, so it moves with it.
	/// </summary>
	public ParticleSystem SpawnAsChild(ParticleSystem prefab, Transform parent)
	{
		ParticleSystem effect = Spawn(prefab, parent.position);
		if (effect != null)
		{
			effect.transform.parent = parent;
		}
		return effect;
	}
}
