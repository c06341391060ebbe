/*
 * Extends the gorilla enemy with a chance-based stun. When damage lands on a configured body part,
 * the gorilla may enter a vertigo state that plays begin, loop and end animations for that part's
 * duration. After the stun it may gain a timed armor window. During that window TakeDamageHelper
 * only spawns the hit effect and skips base damage, and Update counts the window down and then
 * restores the original blood effect. The m_vertigo flag and m_immunityTimer are shared by
 * OnDamage, the vertigo process and Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class ChiefGorilla : Gorilla
{
	#region State
	private class State_Vertigo : AiPawn.StateBase { }
	#endregion

	#region 眩晕
	[Serializable]
	public class VertigoPart
	{
		/// <summary>
		/// Body part matched by reference against the part passed to OnDamage.
		/// </summary>
		public Transform m_part;
		
		/// <summary>
		/// Total stun length in seconds; it is compared with m_beginEndTime to choose the short
		/// path or the looped path.
		/// </summary>
		public float m_time;	
	}
	#endregion
	
	private const float VertigoFadeTime = 0.3f;

	private static readonly State_Vertigo VertigoState = new State_Vertigo();

	public VertigoPart[] m_vertigoParts;

	public float m_immunityTime;
	
	public ParticleSystem m_vertigoEffect;
	
	public ParticleSystem m_armorEffect;
	
	public ParticleSystem m_hitArmorEffect;
	
	/// <summary>
	/// Stun chance per qualifying hit: OnDamage goes on only when Random.value is not above this,
	/// so 1 always passes and 0 all but disables it.
	/// </summary>
	public float m_vertigoRate;
	
	/// <summary>
	/// Chance of armor after a stun ends; with 0.25, Random.value must exceed 0.75.
	/// </summary>
	public float m_immunityRate;
	
	private bool m_vertigo = false;
	
	private float m_immunityTimer = 0.0f;
	
	private float m_beginEndTime;

	/// <summary>
	/// Blood effect saved in Awake so Update can put it back when the armor window ends.
	/// </summary>
	private ParticleSystem m_orgBloodDamageEffect;
	
	protected void Awake()
	{
		base.Awake();
		
		m_orgBloodDamageEffect = m_bloodDamageEffect;
		AnimationAssist aa = AnimController.Assist;
		// Layer 1 lets the stun clips take priority over layer-0 animations.
		aa["Vertigo"].layer = 1;
		
		AnimationState begin = aa["BeginVertigo"];
		AnimationState end = aa["EndVertigo"];
		begin.layer = 1;
		end.layer = 1;
		// Time spent in the begin and end clips, less one crossfade overlap; a 1.0 s begin, 0.8 s
		// end and 0.3 s fade give 1.5 s.
		m_beginEndTime = begin.length + end.length - VertigoFadeTime;
	}
	
	protected void Update()
	{
		base.Update();
		
		if(m_immunityTimer > 0.0f)
		{
			m_immunityTimer -= Time.deltaTime;
			if(m_immunityTimer <= 0.0f)
			{
				// The armor window is over, so the armor effect is hidden and the blood effect is
				// swapped back.
				PlayAttachedEffect(m_armorEffect, false);

				m_bloodDamageEffect = m_orgBloodDamageEffect;
			}
		}
	}
	
	public override bool TakeDamageHelper(Actor Instigator, float attackPower, Transform part, Vector3 point, bool updateHeadShot, CALVEFEN.Weapon weapon)
	{
		// While armored, the hit only shows m_bloodDamageEffect, which then holds
		// m_hitArmorEffect, and returns false without calling base damage.
		if(m_immunityTimer > 0.0f)
		{
			if(m_bloodDamageEffect)
			{
				ParticleSystem p = Level.Instance.EffectManager.Spawn(m_bloodDamageEffect, point);
				if (p != null)
                    p.Play();
			}
			return false;
		}
		return base.TakeDamageHelper(Instigator, attackPower, part, point, updateHeadShot, weapon);
	}
	
	protected override void OnDamage(Transform part)
	{
		// No new stun starts while the gorilla is already stunned or armored.
		if(m_vertigo || m_immunityTimer > 0.0f)
		{
			return;
		}
		
		if(UnityEngine.Random.value > m_vertigoRate)
		{
			return;
		}		
		
		VertigoPart target = null;
		if(m_vertigoParts.Length > 0 && part)
		{
			int idx = Array.FindIndex(m_vertigoParts, d => d.m_part == part);
			if(idx >= 0)
			{
				target = m_vertigoParts[idx];
			}
		}
		
		if(target != null)
		{
			// Only hits on a listed part stun; the enumerable is handed to SetState as the state's
			// process.
			SetState(VertigoState, VertigoProcess(target.m_time), null);
		}
	}
	
	private IEnumerable VertigoProcess(float duration)
	{
		StopNav();
		
		m_vertigo = true;
		
		AnimController.CrossFade("BeginVertigo", VertigoFadeTime);
		
		PlayAttachedEffect(m_vertigoEffect, true);	
	
		// With m_beginEndTime at 1.5, a 1.2 s stun takes this path and queues the end clip
		// straight after the begin clip, while a 4 s stun loops Vertigo for 2.5 s.
		if(m_beginEndTime >= duration)
		{
			AnimationState state = AnimController.CrossFadeQueued("EndVertigo", VertigoFadeTime);
			while(state && state.normalizedTime < 1.0f)
			{
				yield return null;
			}
		}
		else
		{
			AnimController.CrossFadeQueued("Vertigo", VertigoFadeTime);
			
			float time = duration - m_beginEndTime;			
			while(time > 0.0f)
			{
				yield return null;
				// Counts down by Time.deltaTime after each resume.
				time -= Time.deltaTime;
			}
			
			AnimController.CrossFade("EndVertigo", VertigoFadeTime);
			
			while(AnimController.IsPlaying("EndVertigo"))
			{
				yield return null;
			}
		}
		
		m_vertigo = false;

		if(UnityEngine.Random.value > 1.0f - m_immunityRate)
		{	
			m_immunityTimer = m_immunityTime;
			
			PlayAttachedEffect(m_armorEffect, true);

            m_bloodDamageEffect = m_hitArmorEffect;
		}
		
		PlayAttachedEffect(m_vertigoEffect, false);
		
		// Hands control back to the default state once the stun and any armor setup are done.
		SetDefaultState();
	}
	
	/// <summary>
	/// Turns an effect and its GameObject on or off together; a null effect is ignored.
	/// </summary>
	private static void PlayAttachedEffect(ParticleSystem effect, bool play)
	{
		if(!effect)
		{
			return;
		}

		if(play)
		{
	        effect.gameObject.SetActive(true);
	        effect.Play();
		}
		else
		{
	        effect.Stop();
	        effect.gameObject.SetActive(false);
		}
	}

	protected override void OnDamageFromTurret(MechanicalTurret turret)
	{
		// Turret hits don't send the gorilla to attack the turret while it is stunned.
		if(State != VertigoState)
		{
			base.OnDamageFromTurret(turret);
		}
	}
}
