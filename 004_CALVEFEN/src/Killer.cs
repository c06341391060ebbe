/*
 * Drives an enemy's rage charge. Once its health fraction is at or below m_fRageblood, its
 * cooldown has passed and the player is inside a distance band, a coroutine switches it into a
 * skill state running SkillProcess. SkillProcess plays a wind-up animation, then sprints toward
 * the target, refreshing the destination as it goes, and finishes with an end animation. Clear on
 * the skill state calls Reset, which restores the saved navigation values and hides the effect
 * objects.
 */
using System.Collections;
using UnityEngine;
using EasyGame;
using Aperture;
public class Killer : Enemy
{
	public AudioClip m_SkillPrepareAudio;
	/// <summary>
	/// The default 0.99 lets the skill start after almost any damage.
	/// </summary>
	public float m_fRageblood = 0.99f;
	public float m_fRageSpeed = 10.0f;
	public float m_fCoolMin = 5.0f;
	public float m_fCoolMax = 8.0f;
	/// <summary>
	/// Player distance, measured in 2D, must fall between these two values for the skill to start.
	/// </summary>
	public float m_fSkillTriggleMin = 1.0f;
	public float m_fSkillTriggleMax = 20.0f;
	public float m_fSkillArea = 3.0f;
	public float m_fSkillAttackArea = 3.0f;
	/// <summary>
	/// Saved by SkillProcess so that Reset can restore them afterwards.
	/// </summary>
	float m_fLastSpeed;
	float m_fLastAcceleration;
	protected void Awake()
	{
		base.Awake();

		StartCoroutine(SkillDetectProcess());


		// Clear on the skill state calls Reset through this reference, so it must be set before
		// the state is entered.
		SkillStateKiller.sm = this;
	}
	protected void Update()
	{
		base.Update();
	}
	
	IEnumerator SkillDetectProcess()
	{
		// Random cooldown between min and max, e.g. 5 + (8 - 5) * 0.5 = 6.5 seconds.
		float fCurrCoolTime = m_fCoolMin + (m_fCoolMax - m_fCoolMin) * Random.value;
		float fLastCoolTime = Time.time;
		while (true)
		{
			while (HpPercent > m_fRageblood)
			{
				yield return null;
			}
			while (Time.time - fLastCoolTime < fCurrCoolTime)
			{
				yield return null;
			}
			// Outside the band, it waits one frame and checks again.
			float fCurrTriggle = AiPawn.Distance2D(Level.Instance.Player.Position, transform.position);
			if (fCurrTriggle < m_fSkillTriggleMin || fCurrTriggle > m_fSkillTriggleMax)
			{
				yield return null;
				continue ;
			}
			if (HpPercent > m_fRageblood)
			{
				continue;
			}
			if (Hp <= 0.0f)
			{
				break;
			}

			// The next cooldown is counted from the moment the skill launches.
			fLastCoolTime = Time.time;
			fCurrCoolTime = m_fCoolMin + (m_fCoolMax - m_fCoolMin) * Random.value;
			SetState(SkillStateKiller, SkillProcess());
		}
	}
	State_Skill_Killer SkillStateKiller = new State_Skill_Killer();
	public GameObject m_objBegin;
	public GameObject m_objId;
	public GameObject m_objEnd;

	private class State_Skill_Killer : AiPawn.State_Skill
	{
		public Killer sm;
		public override void Clear()
		{
			base.Clear();
			sm.Reset();
		}
	}
	
	protected IEnumerable SkillProcess()
	{
		StopNav();
		m_bNoPlayHurtAnim = true;
		m_fLastSpeed = m_nav.speed;
		m_fLastAcceleration = m_nav.acceleration;
		if (m_objBegin != null)
		{
			m_objBegin.SetActive(true);
		}
		if (m_objEnd != null)
		{
			m_objEnd.SetActive(true);
		}
		if (AttackTarget == null || AttackTarget.Equals(null))
		{
			SetDefaultState();
			yield return null;
		}
		Vector3 DesPos = AttackTarget.Position;
		AnimController.CrossFade("Skill_BG", 0.3f, PlayMode.StopAll);
		audio.PlayOneShot(m_SkillPrepareAudio);
		while (AnimController.IsPlaying("Skill_BG"))
		{
			yield return null;
		}
		AnimController.Play("Skill_ID");
		// Acceleration is twice the speed, e.g. 10 gives 20.
		m_nav.speed = m_fRageSpeed;
		m_nav.acceleration = m_fRageSpeed * 2.0f;
		m_nav.destination = DesPos;
		ResumeNav();
		// After 0.2 seconds of chasing, the inner loop aims at the target's current position and
		// restarts the wait. The outer loop exits only once the pawn comes within m_fSkillArea
		// without such a re-aim.
		float fReLoadTime = 0.2f;
		float fCurrReLoadTime = 0.0f;
		bool bReloadTime = false;
		while (true)
		{
			bReloadTime = false;
			while (m_nav.pathPending)
			{
				yield return null;
			}
			float stoppingDistance = m_fSkillArea;
			while (AiPawn.Distance2D(DesPos, transform.position) > stoppingDistance)
			{
				yield return null;
				fCurrReLoadTime += Time.deltaTime;
				if (fCurrReLoadTime > fReLoadTime)
				{
					bReloadTime = true;
					DesPos = AttackTarget.Position;
					m_nav.destination = DesPos;
					ResumeNav();
					break;
				}
			}
			if (!bReloadTime)
			{
				break ;
			}
		}
		StopNav();
		AnimController.Play("Skill_ED");
		while (AnimController.IsPlaying("Skill_ED"))
		{
			yield return null;
		}
		SetDefaultState();
	}

	/// <summary>
	/// A forward ray of length m_fSkillAttackArea damages each hit whose root Pawn is on another
	/// team.
	/// </summary>
	public override void OnAnimationSkillAttack()
	{
		
		Vector3 Origin = transform.position;
		Origin.y = m_nav.height / 2.0f;
		Ray SkillRay = new Ray(Origin, transform.forward);
		RaycastHit[] SkillHits = Physics.RaycastAll(SkillRay.origin, SkillRay.direction, m_fSkillAttackArea);
		foreach (var Hit in SkillHits)
		{
			Pawn TargetPawn = Hit.transform.root.GetComponent<Pawn>();
			if (null != TargetPawn && TargetPawn.Team != Team)
			{
				TargetPawn.TakeDamage(this, m_attackPower, null, Vector3.zero);
			}
		}

	}

	public void Reset()
	{
		m_nav.speed = m_fLastSpeed;
		m_nav.acceleration = m_fLastAcceleration;
		m_bNoPlayHurtAnim = false;
		if (m_objBegin != null)
		{
			m_objBegin.SetActive(false);
		}
		if (m_objEnd != null)
		{
			m_objEnd.SetActive(false);
		}
	}
}
