/*
 * Each frame, shows the guide arrow only while the player's tactics view is in FPS view and the
 * guide is at the dock laser-click step.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class Dock1GuideArrow : MonoBehaviour
{
    public GameObject m_objGuideArrow = null;

    public Dock1GuideArrow()
    { }

    void Start()
    {
        
    }

    void Update()
    {
        bool aShow = false;
        // The && order stops at a null player or tactics view before their members are called.
        if (Level.Instance.Player != null && Level.Instance.Player.m_layerTacticsView != null
            && Level.Instance.Player.m_layerTacticsView.IsInFPSView() && GuideComm.Instance.IsFuncStep(GUIDE_FUNC_STEP.DOCK1_CLICK_IN_USE_LASER))
        {
            aShow = true;
        }
        if (m_objGuideArrow != null)
        {
            m_objGuideArrow.SetActive(aShow);
        }
    }
}
