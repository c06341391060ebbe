/*
 * Runs the tutorial's enemy waves one group at a time. ActiveSpawner enables a group and collects
 * its Spawner children, and Update calls the stored callback once every spawner in that group
 * reports AllDied.
 */
using UnityEngine;

public class NewbieGuideSpawnerController : MonoBehaviour
{
    public static NewbieGuideSpawnerController Instance;
    public System.Collections.Generic.List<GameObject> m_spawnerGroup = new System.Collections.Generic.List<GameObject>();
    private int m_gourpIndex = 0;
    private Spawner[] m_spawners = null;
    private System.Action m_allKilled;
    private bool m_groupActive = false;
    private void Awake()
    {
        if (Instance != null)
        {
            return;
        }

        Instance = this;
    }

    private void Update()
    {
        if (m_groupActive && CurrentGroupDied)
        {
            // Cleared first so the callback fires once per activation.
            m_groupActive = false;
            if (m_allKilled != null)
            {
                m_allKilled();
            }
        }
    }

	/// <summary>
	/// 本组怪是否全死
	/// </summary>
	public bool CurrentGroupDied
	{
		get 
		{
			foreach(Spawner s in m_spawners)
			{
				if(!s.AllDied)
				{
					return false;
				}
			}
			return true;
		}
	}

    public bool AllEnemyCompleted
    {
        get
        {
            // True only for the last group: with three groups, ActiveSpawner(3, ...) sets the
            // index to 2, which equals Count - 1.
            return m_gourpIndex == m_spawnerGroup.Count - 1 && CurrentGroupDied;
        }
    }

    public void ActiveSpawner(int index, System.Action callBack)
    {
        // index is 1-based, and values outside 1..Count return without activating anything.
        m_gourpIndex = index - 1;
        if (m_gourpIndex < 0 || m_gourpIndex >= m_spawnerGroup.Count)
        {
            return;
        }
        m_groupActive = true;

        m_allKilled = callBack;

        GameObject group = m_spawnerGroup[m_gourpIndex];

        if (!group.activeInHierarchy)
        {
            group.SetActive(true);
        }
        m_spawners = group.GetComponentsInChildren<Spawner>();
    }
}
