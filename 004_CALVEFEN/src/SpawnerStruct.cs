/*
 * A serializable bundle of spawner tuning values; Spawner.BackUpInfo fills one and ReviseInfo
 * applies one.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerStruct
{
	public int m_totality;
	public int m_maxAlive;
	public float m_firtTime;
	public float m_intervalMin = 4f;
	public float m_intervalMax = 6f;

	public float m_spawnRadio = 1.5f;
	public WayPoint m_startWayPoint;

	public ParticleSystem m_spawnEffect;
}
