/*
 * Finds a spawn particle effect by object name; the first match wins, null when none matches.
 */
using UnityEngine;

public class RoundSpawnerEffectManager : MonoBehaviour {

	public ParticleSystem[] spawnerEffects;

	public ParticleSystem GetSpawnEffect(string name) {
		foreach (ParticleSystem p in spawnerEffects) {
			if(p.name == name) return p;
		}
		return null;
	}
}
