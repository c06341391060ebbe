/*
 * Builds per-round spawner lists from wave data chosen by the current scene name. For each entry
 * it creates a new GameObject with a Spawner, placed at a named child of "/Spawners" and parented
 * to that root. The spawner gets its templates, total, interval and radius directly. Its first
 * time and max alive go only into m_ReviseInfo, for a later ReviseInfo call. Awake also registers
 * the manager as the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpawnerManager : MonoBehaviour
{
	[Serializable]
	public class SpawnerCondition {
		public Spawner m_spawner;
		public SpawnerStruct m_ReviseInfo;
		public bool m_Enable = true;
	};
	[Serializable]
	public class SpawnerList {
		public float m_enemyHpFactor = 1;
		public float m_enemyAttackPowerFactor = 1;
		public float m_enemyScoreFactor = 1;
		public float m_propsAttackPowerFactor = 1;
		public List<SpawnerCondition> m_lstSpawner = new List<SpawnerCondition>();
	};

	public List<SpawnerList> m_lstRoundSpawner = new List<SpawnerList>();
	public static SpawnerManager m_sSpawnerManager= null;

	/// <summary>
	/// Returns the manager whose Awake ran most recently, or null.
	/// </summary>
	static public SpawnerManager Instance()
	{
		if(m_sSpawnerManager == null) return null;
		return m_sSpawnerManager;
	}

	protected void Awake()
	{
		m_sSpawnerManager = this;

		CALVEFEN.WaveSpawnerInfo.WaveSpawner pWave = GameApp.Instance.WaveSpawnerInfo.GetWaveSpawnerByName(Application.loadedLevelName);
		m_lstRoundSpawner.Clear();
		// Each round keeps its own stat factors alongside its spawner list.
		foreach( CALVEFEN.WaveSpawnerInfo.RoundInfo r in pWave.ListRoundInfo ) {
			SpawnerList o = new SpawnerList();
			o.m_enemyAttackPowerFactor = r.EnemyAttackPowerFactor;
			o.m_enemyHpFactor = r.EnemyHpFactor;
			o.m_enemyScoreFactor = r.EnemyScoreFactor;
			o.m_propsAttackPowerFactor = r.PropsAttackPowerFactor;

			foreach (CALVEFEN.WaveSpawnerInfo.Spawner s in r.ListSpawner ) {
				SpawnerCondition sc = new SpawnerCondition();
				GameObject spawnersRoot = GameObject.Find("/Spawners");
				GameObject scriptObject = GameObject.Find("/Spawners/" + s.ScriptObject );
				GameObject spawnerObject = new GameObject();
				spawnerObject.transform.position = scriptObject.transform.position;
				spawnerObject.transform.parent = spawnersRoot.transform;
				spawnerObject.AddComponent(typeof(Spawner));
				sc.m_spawner = spawnerObject == null ? null : spawnerObject.GetComponent<Spawner>();
				// The Objects setter loads the templates immediately, so each robot name must
				// resolve in Resources.
				sc.m_spawner.Objects = s.Robots;
				sc.m_spawner.Totality = s.Totality;
				sc.m_spawner.MinInterval = s.IntervalMin;
				sc.m_spawner.MaxInterval = s.IntervalMax;
				sc.m_spawner.SpawnRadio = s.SpawnRadio;

				// The effect is looked up only when the root has a RoundSpawnerEffectManager;
				// otherwise the spawner has none and spawns enemies without the pending queue.
				RoundSpawnerEffectManager pEffectManager = spawnersRoot.GetComponent<RoundSpawnerEffectManager>();
				if(pEffectManager != null) {
					sc.m_spawner.m_spawnEffect = pEffectManager.GetSpawnEffect(s.SpawnEffect);
				}

				// m_maxAlive is set only here, so the spawner keeps 0 and cannot spawn until
				// ReviseInfo applies these values.
				sc.m_ReviseInfo = new SpawnerStruct();
				sc.m_ReviseInfo.m_firtTime = s.FirstTime;
				sc.m_ReviseInfo.m_intervalMin = s.IntervalMin;
				sc.m_ReviseInfo.m_intervalMax = s.IntervalMax;
				sc.m_ReviseInfo.m_spawnRadio = s.SpawnRadio;
				sc.m_ReviseInfo.m_maxAlive = s.MaxAlive;
				sc.m_ReviseInfo.m_totality = s.Totality;

				o.m_lstSpawner.Add(sc);
			}
			m_lstRoundSpawner.Add(o);
		}
	}
}
