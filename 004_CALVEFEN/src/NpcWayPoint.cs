/*
 * Way point that, when checked in, activates each assigned spawner, skipping empty slots.
 */
using UnityEngine;

public class NpcWayPoint : WayPoint
{
	public void CheckIn()
	{
		foreach ( Spawner spawner in this.m_spawners )
		{
			if ( spawner )
			{
				spawner.gameObject.SetActive(true);
			}
		}
	}
	
	public float m_stayTime;
	public Spawner[] m_spawners;
}
