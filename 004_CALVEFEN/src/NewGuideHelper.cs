using CALVEFEN;
using UnityEngine;

/// <summary>
/// Leads the newbie level step by step: fire, reload, walk to the four checkpoints, place the
/// towers, come back from the tactics view. Each step waits until the player does it, then shows
/// the next step's talk (NewGuideTalkManager child named after the step). Controls open as they
/// are taught.
/// </summary>
public class NewGuideHelper : MonoBehaviour
{
	public enum Step
	{
		None,
		Fire,
		Reload,
		StageOne,
		StageTwo,
		StageThree,
		StageFour,
		UseOutTower,
		TurretBack,
		End
	}

	public static NewGuideHelper Instance { get; private set; }

	/// <summary>
	/// Hides the crosshair while this helper is in the scene.
	/// </summary>
	public bool m_bHideAim;

	private Step m_step = Step.None;
	private float m_startTime;

	/// <summary>
	/// Seconds since the level started.
	/// </summary>
	public float UseTime
	{
		get { return Time.time - m_startTime; }
	}

	public bool CanFire
	{
		get { return m_step >= Step.Fire; }
	}

	public bool CanChangeBullet
	{
		get { return m_step >= Step.Reload; }
	}

	public bool CanChangeWeapon
	{
		get { return m_step > Step.Reload; }
	}

	void Awake()
	{
		Instance = this;
		m_startTime = Time.time;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void StartGuide()
	{
		if (m_step == Step.None)
		{
			GoTo(Step.Fire);
		}
	}

	public void FinishFireClick()
	{
		Finish(Step.Fire);
	}

	/// <summary>
	/// With the controls learnt the level goes on and the player walks to the first checkpoint.
	/// </summary>
	public void FinishGunReload()
	{
		if (Finish(Step.Reload))
		{
			Level.Instance.Pause(false);
			RookieFirstPoint.m_eType = EventProcess.STAGE_TYPE.STAGE_ONE;
		}
	}

	public void ArriveStageOne()
	{
		if (Finish(Step.StageOne))
		{
			RookieFirstPoint.m_eType = EventProcess.STAGE_TYPE.STAGE_TWO;
		}
	}

	public void ArriveStageTwo()
	{
		if (Finish(Step.StageTwo))
		{
			RookieFirstPoint.m_eType = EventProcess.STAGE_TYPE.STAGE_THREE;
		}
	}

	public void ArriveStageThree()
	{
		if (Finish(Step.StageThree))
		{
			RookieFirstPoint.m_eType = EventProcess.STAGE_TYPE.STAGE_FOUR;
		}
	}

	public void ArriveStageFour()
	{
		Finish(Step.StageFour);
	}

	/// <summary>
	/// The last tower of the prop is placed.
	/// </summary>
	public void FinishUseOutTower()
	{
		Finish(Step.UseOutTower);
	}

	/// <summary>
	/// A turret is placed: the talk points at the back button.
	/// </summary>
	public void BeginTurretshowBack()
	{
		if (m_step == Step.TurretBack)
		{
			NewGuideTalkManager.ShowTalk(Step.TurretBack.ToString());
		}
	}

	public void FinishUseItemBack()
	{
		Finish(Step.TurretBack);
	}

	/// <summary>
	/// Moves on when step is the current one; false otherwise.
	/// </summary>
	private bool Finish(Step step)
	{
		if (m_step != step)
		{
			return false;
		}
		GoTo(step + 1);
		return true;
	}

	private void GoTo(Step step)
	{
		m_step = step;
		NewGuideTalkManager.ShowTalk(step.ToString());
	}
}
