using System;
using UnityEngine;

/// <summary>
/// The spawners of a PVP map, grouped by area; an area's spawners start when the area opens.
/// </summary>
public class PVPSpawnerManager : MonoBehaviour
{
	[Serializable]
	public class Area
	{
		public Spawner[] m_spawners = new Spawner[0];
	}

	public static PVPSpawnerManager Instance { get; private set; }

	/// <summary>
	/// Indexed like the map's areas (and its tactics views).
	/// </summary>
	public Area[] m_areas = new Area[0];

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// An index with no area is ignored.
	/// </summary>
	public void OpenArea(int areaIndex)
	{
		if (areaIndex < 0 || areaIndex >= m_areas.Length)
		{
			return;
		}
		foreach (Spawner spawner in m_areas[areaIndex].m_spawners)
		{
			if (spawner != null)
			{
				spawner.Enable = true;
			}
		}
	}
}
