/*
 * Trigger volume that reports arrival at a tutorial stage to NewGuideHelper when any collider
 * enters it.
 */
using UnityEngine;
using CALVEFEN;

public class RookieFirstPoint : MonoBehaviour {
    public RookieFirstPoint() {
    }

    /// <summary>
    /// Static, so all instances share it, and each point reports whichever stage is currently set
    /// rather than one of its own.
    /// </summary>
    public static EventProcess.STAGE_TYPE m_eType = EventProcess.STAGE_TYPE.STAGE_ONE;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider c) {
        if (NewGuideHelper.Instance == null)
        {
            return;
        }
        switch (RookieFirstPoint.m_eType)
        {
            case EventProcess.STAGE_TYPE.STAGE_ONE:
                NewGuideHelper.Instance.ArriveStageOne();
                break;
            case EventProcess.STAGE_TYPE.STAGE_TWO:
                NewGuideHelper.Instance.ArriveStageTwo();
                break;
            case EventProcess.STAGE_TYPE.STAGE_THREE:
                NewGuideHelper.Instance.ArriveStageThree();
                break;
            case EventProcess.STAGE_TYPE.STAGE_FOUR:
                NewGuideHelper.Instance.ArriveStageFour();
                break;
            // Other stage types, or a missing NewGuideHelper, make entering the trigger do
            // nothing.
            default:
                break;
        }
    }
}
