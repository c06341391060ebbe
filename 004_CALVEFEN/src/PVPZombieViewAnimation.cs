/*
 * Cycles the Animation component through the Idle, Walk, Run and Attack clips, crossfading to the
 * next one once at least three seconds of real time have passed. A non-looping clip that is still
 * playing delays the switch until it ends.
 */
using UnityEngine;

public class PVPZombieViewAnimation : MonoBehaviour
{
    private int m_index = -1;

    private Animation m_animation;
    private AnimationClip m_curClip;
    private string[] m_strAnimations;

    private float m_playTimeCount = 0;
    private float m_playTime = 3f;
    
	public void Awake()
    {
        m_animation = this.GetComponent<Animation>();
        m_strAnimations = new string[]{"Idle", "Walk","Run","Attack"};
    }

    public void Update()
    {
		if(Time.realtimeSinceStartup < m_playTimeCount + m_playTime)
            return;

		if (m_curClip != null && m_curClip.wrapMode != WrapMode.Loop)
        {
            if (m_animation.IsPlaying(m_curClip.name))
                return;
        }
        
        // Starting at -1 makes the first pick Idle (index 0); after Attack (index 3) the cycle
        // wraps back to 0.
        m_index = (m_index + 1) % m_strAnimations.Length;
        m_curClip = m_animation.GetClip(m_strAnimations[m_index]);

        // When a clip is missing the timer is not reset, so the next frame moves straight on to
        // the next name.
        if (m_curClip != null)
        {
            m_animation.CrossFade(m_curClip.name, 0.5f);
            m_playTimeCount = Time.realtimeSinceStartup;
        }
    }

    private void Attack()
    {
    }

    private void PlayerAttackSound()
    {
    }

    private void PlayerHurtSound()
    {
    }

    private void SkillAttack()
    {
    }
}
