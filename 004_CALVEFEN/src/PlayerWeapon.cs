using System;
using UnityEngine;
using CALVEFEN;

/// <summary>
/// A weapon held in the first-person view. It runs one timed state at a time, each playing its
/// clip, and returns to idle when the state's time is up.
/// </summary>
public class PlayerWeapon : Weapon
{
	/// <summary>
	/// Where the weapon sits in front of the camera and the fields of view that go with it.
	/// </summary>
	[Serializable]
	public class ViewSettings
	{
		/// <summary>
		/// The scene camera's field of view for views that set none; GunView records it at start.
		/// </summary>
		public static float DefaultSceneFov = 60f;

		public Vector3 m_position;
		public Vector3 m_rotation;
		public float m_fov = 60f;
		/// <summary>
		/// The scene camera's field of view in this view (a scope zooms the scene); 0 keeps the
		/// default.
		/// </summary>
		public float m_sceneFov;

		public ViewSettings()
		{
		}

		/// <summary>
		/// The view part way from one view to another, progress running from 0 to 1.
		/// </summary>
		public ViewSettings(ViewSettings from, ViewSettings to, float progress)
		{
			m_position = Vector3.Lerp(from.m_position, to.m_position, progress);
			m_rotation = new Vector3(Mathf.LerpAngle(from.m_rotation.x, to.m_rotation.x, progress),
				Mathf.LerpAngle(from.m_rotation.y, to.m_rotation.y, progress),
				Mathf.LerpAngle(from.m_rotation.z, to.m_rotation.z, progress));
			m_fov = Mathf.Lerp(from.m_fov, to.m_fov, progress);
			m_sceneFov = Mathf.Lerp(from.SceneFov, to.SceneFov, progress);
		}

		public float SceneFov
		{
			get { return m_sceneFov > 0f ? m_sceneFov : DefaultSceneFov; }
		}
	}

	public static readonly StateBase ActiveState = new StateBase();
	public static readonly StateBase DeactiveState = new StateBase();

	public ViewSettings m_basicView = new ViewSettings();
	/// <summary>
	/// Money added for a head shot with this weapon; 0 means head shots earn nothing extra.
	/// </summary>
	public int m_headShottedAdditionalScore;

	protected StateBase m_state = IdleState;
	private float m_stateLength;
	private float m_stateTimer;
	private Action m_stateEndMethod;
	private bool m_pauseAnimation;
	private AnimationController m_animController;

	public WeaponItemType.WeaponCategory Category { get; set; }

	protected override void Awake()
	{
		base.Awake();
		m_team = Team.Player;
		m_animController = new AnimationController(gameObject);
	}

	protected override void Update()
	{
		base.Update();
		if (m_state == IdleState || m_pauseAnimation)
		{
			return;
		}
		m_stateTimer += Time.deltaTime;
		if (m_stateTimer >= m_stateLength)
		{
			Action end = m_stateEndMethod;
			m_stateEndMethod = null;
			m_state = IdleState;
			if (end != null)
			{
				end();
			}
		}
	}

	/// <summary>
	/// Starts a state of the given length, playing its clip (from the start when rewinding). A
	/// state starts only from idle; the end method runs when the time is up.
	/// </summary>
	protected virtual bool SwitchState(StateBase state, string animationName, float length, Action stateStartMethod = null, Action stateEndMethod = null, bool rewindAnimation = false)
	{
		if (m_state != IdleState)
		{
			return false;
		}
		m_state = state;
		m_stateLength = length;
		m_stateTimer = 0f;
		m_stateEndMethod = stateEndMethod;
		if (animationName != null)
		{
			if (rewindAnimation)
			{
				m_animController.Rewind(animationName);
			}
			m_animController.Play(animationName);
		}
		if (stateStartMethod != null)
		{
			stateStartMethod();
		}
		return true;
	}

	/// <summary>
	/// Shows the weapon and plays its "Active" clip.
	/// </summary>
	public bool Active()
	{
		gameObject.SetActive(true);
		return SwitchState(ActiveState, "Active", ClipLength("Active"));
	}

	/// <summary>
	/// Plays the "Deactive" clip and hides the weapon at its end.
	/// </summary>
	public bool Deactive()
	{
		return SwitchState(DeactiveState, "Deactive", ClipLength("Deactive"), null, () => gameObject.SetActive(false));
	}

	private float ClipLength(string name)
	{
		AnimationState state = m_animController.Assist ? m_animController.Assist[name] : null;
		return state != null ? state.length : 0f;
	}

	public AnimationController AnimController
	{
		get { return m_animController; }
	}

	public StateBase State
	{
		get { return m_state; }
	}

	public float StateLength
	{
		get { return m_stateLength; }
	}

	public float StateTimer
	{
		get { return m_stateTimer; }
	}

	public virtual ViewSettings View
	{
		get { return m_basicView; }
	}

	/// <summary>
	/// Stops the clips and the state's clock while the game is paused.
	/// </summary>
	public bool PauseAnimation
	{
		set
		{
			m_pauseAnimation = value;
			if (m_animController.Assist)
			{
				m_animController.Assist.animation.enabled = !value;
			}
		}
	}
}
