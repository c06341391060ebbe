/*
 * Opens a PVP area door once the player or the defender comes within m_radius, but only if its
 * area index is below the open-area count read from the profile in Awake. Opening tells the level
 * and the spawner manager, tweens the door by m_moveOffset over two seconds and cascades to linked
 * doors.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaDoor : Actor {

    public int m_radius = 10;
    public int m_areaIndex = 0;
    public List<AreaDoor> m_linkDoor = new List<AreaDoor>();
    public Vector3 m_moveOffset;

    int m_openAreaNum;
    bool m_opened = false;
    protected override void Awake() {
        base.Awake();
        m_openAreaNum = GameApp.Instance.Profile.pvpDefanderInfo.OpenAreaNum;
    }

    protected override void Update() {
        base.Update();
        if (Level_PVP.Instance == null) return;
        // The index must be below the count. With OpenAreaNum 2, only doors of areas 0 and 1 can
        // open.
        if (!m_opened && m_areaIndex < m_openAreaNum) {
            PlayerController player = Level_PVP.Instance.Player;
            PVPDefender defender = Level_PVP.Instance.Defender;
            if (Vector3.Distance(player.transform.position, transform.position) < m_radius ||
                (defender != null && Vector3.Distance(defender.transform.position, transform.position) < m_radius)) {
                Level_PVP.Instance.OpenArea(m_areaIndex);
                PVPSpawnerManager.Instance.OpenArea(m_areaIndex);
                ShowOpenEffect();
            }
        }
    }

    public void ShowOpenEffect()
    {
        // The flag stops doors that link to each other from recursing forever. A door opened
        // through a link never reports its own area to the level, because its Update then skips
        // the check.
        if (m_opened) 
            return;
        m_opened = true;

        EventDelegate.Add(TweenPosition.Begin(gameObject, 2, transform.localPosition + m_moveOffset).onFinished, OnOpenFinished);
        foreach (var item in m_linkDoor) {
            if (item != null) 
                item.ShowOpenEffect();
        }
    }

    public void OnOpenFinished()
    {
        // Only a door moved vertically is deactivated once its tween ends.
        if (m_moveOffset.y != 0)
            gameObject.SetActive(false);
    }
}
