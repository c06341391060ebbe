/*
 * Activates spawner sets one at a time. Start activates the first set, and Update advances once
 * every condition in the current set is finished. After the last set the controller destroys
 * itself. A condition finishes when its spawner has created m_waitForCount actors, or, when that
 * count is negative, when it has created all of them.
 */
using System;
using UnityEngine;

public class SpawnerController : MonoBehaviour
{
	[Serializable]
	public class SpawnerSet
	{
		[Serializable]
		public class SpawnerCondition {
			public Spawner m_spawner;
			public float m_waitForCount;
	
			public bool Finished
			{
				get {
					if( m_waitForCount<0 ) {
						// An unlimited spawner reports Uncreated -1, so AllCreated stays false for
						// it.
						return m_spawner.AllCreated;
					}
					
					return m_spawner.Created>=m_waitForCount;
				}
			}
		};

		public SpawnerCondition[] m_spawners;

		public void Active()
		{
			foreach( SpawnerCondition s in m_spawners ) {
				s.m_spawner.gameObject.SetActive(true);
			}
		}

		public bool Finished
		{
			get {
				return Array.Exists( m_spawners, (SpawnerCondition s)=>{
					return !s.Finished;
				} )== false;
			}
		}
	};

	public SpawnerSet[] m_spawnerSetList;

	private int m_index = -1;

	void Start()
	{
		ActiveNext();
	}

	void Update()
	{
		if( m_index>=0 && m_index<m_spawnerSetList.Length
			&& m_spawnerSetList[m_index].Finished == true ) {
				ActiveNext();
		}
	}

	void ActiveNext()
	{
		if( (++m_index) < m_spawnerSetList.Length ) {
			m_spawnerSetList[m_index].Active();
		}
		else {
			Destroy( gameObject );
		}
	}
}
