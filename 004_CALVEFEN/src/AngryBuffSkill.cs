/*
 * Gives an AI pawn a one-off rage phase once its HP falls to the trigger fraction while it carries
 * no AngryBuff. The skill stops navigation, attaches an effect, plays the roar animation and waits
 * for it to end. The buff itself is added only when the animation raises its "SpawnBuff" event,
 * carrying the duration, the speed bonus and the buff effect.
 */
using System.Collections;
using UnityEngine;

public class AngryBuffSkill : Skill
{
	public ParticleSystem m_effect;
	public ParticleSystem m_effectBuff;
	private ParticleSystem m_effectInstance;
	public string m_animationName = "Roar";
	public float m_triggerHPPer = 0.5f;
	public float m_angryTime = 5f;
	public float m_speedAdd = 1f;

    public override void Init()
    {
        base.Init();

        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.AnimController.SetLayer(m_animationName, 3);
        }
    }

    public override bool CheckTrigger()
    {
		// With the default 0.5 and MaxHp 200, the skill can fire only at HP 100 or lower.
		if (User.Hp > (User.MaxHp * m_triggerHPPer))
		{
			return false;
		}

        // An AngryBuff already on the user blocks a retrigger until that buff is gone.
        foreach (Buff buff in User.GetAllBuff())
        {
            if (buff is AngryBuff)
            {
                return false;
            }
        }

        return true;
    }
	
	public override IEnumerable Process()
	{
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
			pawn.StopNav();
			SpawnEffect();
            pawn.AnimController.Play(m_animationName, 1.0f, 0.2f);
            while (pawn.AnimController.IsPlaying(m_animationName))
            {
                yield return null;
            }
        }

        yield return null;
	}

    public void SpawnEffect()
    {
        m_effectInstance = Level.Instance.EffectManager.Spawn(m_effect, Vector3.zero);
        if (m_effectInstance != null)
        {
            m_effectInstance.transform.parent = User.transform;
			var pawn = GetUser<AiPawn>();
            // Raises the effect to half the pawn's height; a user that is not an AiPawn gets it at
            // its origin.
            m_effectInstance.transform.localPosition = (pawn == null) ? Vector3.zero : new Vector3(0f,pawn.Height / 2f,0f);
            m_effectInstance.Play();
        }
    }
	
	public override void OnAnimation(string name)
    {
        if (name == "SpawnBuff")
        {
            SpawnBuff();
        }
    }
	
	public void SpawnBuff()
	{
        AiPawn pawn = GetUser<AiPawn>();
        if (pawn != null)
        {
            pawn.AddBuff(new AngryBuff()
            {
				Duration = this.m_angryTime,
				SpeedAdd = this.m_speedAdd,
				Effect = this.m_effectBuff
            });
        }
	}
}
