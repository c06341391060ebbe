/*
 * Public actions for the second story cutscene that move the player into third person and change
 * how enemies behave. Each one returns silently when Level.Instance, or the Player it uses, is
 * null.
 */
using UnityEngine;
using CALVEFEN;

public class SecondStoryCutsceneEvent:MonoBehaviour
{
    public Transform m_location;

    public Enemy.TargetPriority m_targetPriority;

	public void IncreaseThirdPersonAttackRadio()
	{
		if(Level.Instance == null)
		{
			return;
		}
		if(Level.Instance.Player == null)
		{
			return;
		}
        // Sets a fixed attack radius of 20 on the third-person proxy.
        Level.Instance.Player.ThirdPerson.m_attackRadius = 20f;
	}
    public void PlayerLocationThirdPerson()
    {
        if (Level.Instance == null)
        {
            return;
        }

        if (Level.Instance.Player == null)
        {
            return;
        }

        Vector3 localtion = m_location.position;
        // Only x and z come from m_location, so the player keeps its own height. The player then
        // switches to third person and is paused.
        localtion.y = Level.Instance.Player.transform.position.y;
        Level.Instance.Player.transform.position = localtion;
        Level.Instance.Player.transform.rotation = m_location.rotation;
        Level.Instance.Player.ChangeToThirdPerson();
        Level.Instance.Player.Pause = true;
    }

    public void HideThirdPerson()
    {
        if (Level.Instance == null)
        {
            return;
        }

        if (Level.Instance.Player == null)
        {
            return;
        }

        Level.Instance.Player.ThirdPerson.gameObject.SetActive(false);
    }

    public void AppearFindPlayerUIAction(bool show)
    {
        if (Level.Instance == null)
        {
            return;
        }

        foreach (Enemy e in Level.Instance.Enemies)
        {
            // Enemies without a FindPlayerUI child are skipped.
            Transform ui = e.transform.Find("FindPlayerUI");
            if (ui != null)
            {
                ui.gameObject.SetActive(show);
            }
        }
    }

    public void ChangeEnemyTarget()
    {
        if (Level.Instance == null)
        {
            return;
        }

        foreach (Enemy e in Level.Instance.Enemies)
        {
            // Replaces each enemy's whole priority list with the single m_targetPriority set on
            // this component.
            e.m_lstTargetPriority.Clear();
            e.m_lstTargetPriority.Add(m_targetPriority);
        }
    }
}
