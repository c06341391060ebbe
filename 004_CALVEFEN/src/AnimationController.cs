/*
 * Wraps the AnimationAssist found on a GameObject or any of its children and forwards playback
 * calls to it. Every method does nothing, or returns null or false, when no assist was found, so
 * callers need no checks of their own. Subclasses use the protected m_animAssist field directly.
 */
using UnityEngine;

public class AnimationController
{
	protected AnimationAssist m_animAssist;
	
	public AnimationController( GameObject go )
	{
		m_animAssist = go.GetComponentInChildren<AnimationAssist>();
		if (m_animAssist == null) 
		{
			Debuger.LogWarning(go.name + ": No AnimationAssist when Instantiate Animatroller");
		}
	}
	
	public AnimationAssist Assist{
		get { return m_animAssist; }
	}

	public AnimationState CrossFadeQueued(string animation, float fadeLength=0.3f, QueueMode queue=QueueMode.CompleteOthers, PlayMode mode=PlayMode.StopSameLayer)
	{
		if( m_animAssist == null )
			return null;
		
		return m_animAssist.CrossFadeQueued (animation, fadeLength, queue, mode);
	}
	
	public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
	{
		if( m_animAssist == null )
			return;
		
		m_animAssist.CrossFade(animation, fadeLength, mode);
	}
	
	public bool IsPlaying( string name )
	{
		if( m_animAssist == null )
			return false;
		
		return m_animAssist.IsPlaying( name );
	}
	
	public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
	{
		if( m_animAssist == null )
			return false;
			
		return m_animAssist.Play( animation, mode );
	}
	
	/// <summary>
	/// Sets the speed on the clip's state before cross-fading to it. When the indexer gives no
	/// state for the name, nothing plays and the speed is left alone.
	/// </summary>
	public void Play(string animation, float playbackSpeed, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
	{
		if( m_animAssist == null ) 
			return;
		
		AnimationState state = m_animAssist[animation];
		if( state != null )
		{
			state.speed = playbackSpeed;
			m_animAssist.CrossFade(animation, fadeLength, mode);
		}
	}
	
	public void Rewind( string name )
	{
		if( m_animAssist == null )
			return;
		
		m_animAssist.Rewind( name );
	}
	
	/// <summary>
	/// If any clip in clipSet is already playing, it takes the place of the requested animation, so
	/// an ongoing variant carries on at the new speed instead of restarting. For example, with
	/// {"Run","Run2"} and Run2 playing, Run2 is used. The first playing clip in array order wins.
	/// </summary>
	public void ContinuousPlay( string animation, float playbackSpeed, string[] clipSet, float fadeLength = 0.3f )
	{
		if( m_animAssist == null )
			return;
		
		if( clipSet != null )
		{
			foreach( string clip in clipSet )
			{
				if( m_animAssist.IsPlaying( clip ) )
				{
					animation = clip;
					break;
				}
			}
		}
			
		Play( animation, playbackSpeed, fadeLength );
	}
	
	public void SetLayer( string animation, int layer )
	{
		if( m_animAssist == null )
			return;
		
		m_animAssist.SetLayer( animation, layer );
	}
}
