/*
 * An enemy that explodes: it destroys itself right after attacking. On death it plays the
 * explosion sound, damages targets within m_explosionRadius, and passes the sound's length to
 * OnDeathHelper as the delay.
 */
using UnityEngine;

public class LittleWolf : Enemy {
	protected void Awake(){
		base.Awake ();
	}
	public float m_explosionRadius ;
	public AudioClip m_explosionSound;

	public override void OnPostAttack()
	{
		base.OnPostAttack ();
		DestroySelf();
	}

	protected override void OnDeath ()
	{
		float timeDelay = 0 ;
		if(m_explosionSound)
		{
			audio.PlayOneShot(m_explosionSound);
			if( m_explosionSound.length > timeDelay )
			{
				timeDelay = m_explosionSound.length ;
			}
		}
		Enemy.RangeDamage(this, transform.position, m_explosionRadius, CALVEFEN.StaticLayer.TargetMask);
		OnDeathHelper( timeDelay , true );
	}
}
