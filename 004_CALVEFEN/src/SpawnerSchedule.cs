/*
 * Roughly once a second, scans enabled spawners of type Normal. If none has begun spawning, it
 * forces those with the smallest positive first time to start by setting their m_firtTime to 0.
 * This keeps a gap from forming between waves.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerSchedule : MonoBehaviour
{
	float m_timer;
	float m_checkTime = 1f;

	void Start()
	{
		m_timer = Time.time;
	}

	List<Spawner> Spawners
	{
		get {
			List<Spawner> ret = new List<Spawner>();
			Spawner[] all = GameObject.FindObjectsOfType<Spawner>();
			foreach( Spawner spawner in all ) {
				if( spawner.enabled && spawner.m_type==SpawnerType.Normal ) {
					ret.Add( spawner );
				}
			}

			return ret;
		}
	}

	void Update()
	{
		// The strict comparison makes the period slightly longer than m_checkTime.
		if( Time.time-m_timer > m_checkTime ) {
			m_timer = Time.time;

			// get all spawner
			List<Spawner> spawners = Spawners;
			if( spawners.Count==0 ) {
				return;
			}

			// get spawner in activie
			if( GetAliveSpawner(spawners)==0 ) {
				// get next spawners which firTime is minumim
				List<Spawner> nextSpawners = GetNextSpawers(spawners);

				// force them to spawn away
				foreach( Spawner spawner in nextSpawners ) {
					spawner.m_firtTime = 0;
				}
			}
		}
	}

	int GetAliveSpawner( List<Spawner> spawners )
	{
		int alive = 0;
		foreach( Spawner spawner in spawners ) {
			// Spawners that have already spawned once have m_firtTime -1 and count as begun.
			if( spawner.IsBeginSpawn ) {
				alive++;
			}
		}

		return alive;
	}

	List<Spawner> GetNextSpawers( List<Spawner> spawners )
	{
		float firstTime = float.MaxValue;
		List<Spawner> ret = new List<Spawner>();
		foreach( Spawner spawner in spawners ) {
			// Only positive first times count. With times 3, 5 and 3, both spawners at 3 are
			// forced.
			if( spawner.m_firtTime>0 && spawner.m_firtTime<firstTime ) {
				firstTime = spawner.m_firtTime;
			}
		}

		foreach( Spawner spawner in spawners ) {
			if( spawner.m_firtTime == firstTime ) {
				ret.Add(spawner);
			}
		}

		return ret;
	}
}
