/*
 * Plays the third story's ending. WalkTogether sends the player's third-person proxy and the
 * tutorial NPC toward their midpoint, and Update watches until they are within one unit of each
 * other. Then a thanks talk is shown, and the tutorial completes half a second later.
 */
using UnityEngine;
using System.Collections;
using CALVEFEN;

public class ThirdStoryCutsceneEvent : MonoBehaviour
{
    private ThirdPersonProxy m_proxy;
    private Npc m_npc;
    private bool m_beginWalk = false;
    private Vector3 m_destination;
    private bool m_bFinished = false;

    public void WalkTogether()
    {
        if (Level_Tutorial.Instance == null)
        {
            return;
        }

        m_npc = Level_Tutorial.Instance.Npc;
        m_proxy = Level.Instance.Player.ThirdPerson;

        if (m_npc == null || m_proxy == null)
        {
            return;
        }

        m_beginWalk = true;

        Level.Instance.Player.ChangeToThirdPerson();

        // Midpoint of the two positions: an NPC at (0,0,10) and a proxy at (0,0,0) give (0,0,5).
        m_destination = (m_npc.transform.position + m_proxy.transform.position) / 2;

        m_proxy.UiSlot.gameObject.SetActive(false);
        m_npc.UiSlot.gameObject.SetActive(false);
        // StartCoroutine takes the method name as a string, so DelayMove and DelayWin must keep
        // these names.
        StartCoroutine("DelayMove");
    }

    public IEnumerator DelayMove()
    {
        // Movement starts 0.2 seconds after the switch to third person, and only then is the
        // proxy's NavMeshAgent enabled.
        yield return new WaitForSeconds(0.2f);

        UnityEngine.NavMeshAgent nav = m_proxy.gameObject.GetComponent<UnityEngine.NavMeshAgent>();
        nav.enabled = true;
        m_proxy.MoveTo(m_destination, 0f);
        m_npc.MoveTo(m_destination, 0f);
    }

    public void Update()
    {
        if (m_bFinished)
        {
            return;
        }

        if (m_beginWalk)
        {
            if (m_npc == null || m_proxy == null)
            {
                return;
            }

            // m_bFinished latches true, so WalkTogetherCompleted runs only once.
            m_bFinished = Vector3.Distance(m_npc.transform.position, m_proxy.transform.position) < 1f;

            if (m_bFinished)
            {
                WalkTogetherCompleted();
            }
        }
    }

    public void WalkTogetherCompleted()
    {
        NewGuideTalkManager.ShowTalk("Thanks");
        StartCoroutine("DelayWin");
        
    }

    public IEnumerator DelayWin()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<UmengEventStatistics>.Instance.EventCountNewbie(UmengEventStatistics.EVENT_COUNT.E_NEWBIE_RECORD_15, 0f);
        Level_Tutorial.Instance.Complete();
    }


}
