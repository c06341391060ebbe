/*
 * Loads the prefab named resName, places it here as a Turret on the Player team with its hint
 * hidden. If the promotion table has an entry for name and star is a valid rank index, that rank's
 * properties are passed to the turret. In the editor it draws an icon and a red wire sphere at its
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerTurret : MonoBehaviour {
    public string resName;
    public string name;
    public Team team;
    public int star;
    CALVEFEN.PromotionTable.ItemConfig m_itemConfig;

    void Start()
    {
        GameObject res = Resources.Load(resName) as GameObject;
        if (null == res)
        {
            return;
        }

        GameObject obj = Object.Instantiate(res) as GameObject;
        Turret tt = obj.GetComponent<Turret>();
        tt.ShowHint(false);
        tt.Team = Team.Player;
        obj.transform.position = transform.position;

        m_itemConfig = GameApp.Instance.Promotion[name];

        if (m_itemConfig == null)
        {
            return;
        }

        if (star >= m_itemConfig.Ranks.Length)
        {
            return;
        }

        int length = m_itemConfig.Ranks[star].PropertiesCount;

        Dictionary<string, float> dps = new Dictionary<string, float>();

        for (int i = 0; i < length; i++)
        {
            CALVEFEN.PromotionTable.Rank.Property prop = m_itemConfig.Ranks[star].GetProperty(i);
            // Only each property's first value is used, and Dictionary.Add throws if a rank lists
            // the same property name twice.
            dps.Add(prop.Name, prop.GetValue(0));
        }

        tt.ModifyProperties(dps);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Spawner.tga");
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 1f);
    }
}
