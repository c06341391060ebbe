/*
 * Wraps the Animation component on the same object so clips from m_clips are added on first use.
 * Play, fade, rewind and layer calls first look up the state through the indexer. The indexer
 * returns the existing state or adds the matching clip. When neither gives a state, the call does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
 
[RequireComponent (typeof (Animation))]
//封装unity的Animation
public class AnimationAssist : MonoBehaviour
{
	private Animation m_animation;
	public List<AnimationClip> m_clips = new List<AnimationClip>();
	public AnimationAssist()
	{
	}
	
	/// <summary>
	/// Looks up the component once and caches it for later calls.
	/// </summary>
	Animation Animation { 
		get {
			if (m_animation == null)
			{
				m_animation = GetComponent<Animation>();
			}
			
			return m_animation;
		} 
	}
	
	public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) {
		
		AnimationState animationState = this[animation];
		if(animationState != null)
		{
			return Animation.CrossFadeQueued(animation, fadeLength, queue, mode);
		}
		
		return null;
	}
	
	public void Rewind(string name) {
		
		AnimationState animationState = this[name];
		if(animationState != null)
		{	
			Animation.Rewind(name);
		}
	}
	
	public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) {
		
		AnimationState animationState = this[animation];
		if(animationState != null)
		{	
			Animation.CrossFade(animation, fadeLength, mode);
		}
	}
	
	/// <summary>
	/// Unlike the other calls, this skips the indexer, so a clip in m_clips that has not been added
	/// yet is not added here.
	/// </summary>
	public bool IsPlaying(string name) { 
		return Animation.IsPlaying(name);
	}
	
	public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer) {
		
		AnimationState animationState = this[animation];
		if(animationState != null)
		{
			return Animation.Play(animation, mode);
		}
		
		return false;
	}
	
	public void SetLayer(string animation, int layer) {
		
		AnimationState animationState = this[animation];
		if(animationState != null)
		{
			animationState.layer = layer;
		}
	}
	
	public AnimationState this[string name] {
		get { 
			AnimationState animationState = Animation[name];

			if(animationState != null)
			{
				return animationState;
			}
			
			// Falls back to adding the clip from m_clips. Returns null when neither the component
			// nor m_clips has it, which callers treat as "do nothing".
			return AddClipToAnimation(name);
		} 
	}
	
	private AnimationState AddClipToAnimation(string name)
	{
		for (int i =0; i < m_clips.Count; ++i)
		{
			if (m_clips[i].name == name)
			{
				// The clip is added under its own name, which equals the name asked for, so the
				// lookup below finds it. If m_clips holds duplicate names, the first one wins.
				Animation.AddClip(m_clips[i], m_clips[i].name); 
				return Animation[name];
			}
		}
		
		return null;
	}
	
	public AnimationClip GetClip(string name)
	{
		for (int i =0; i < m_clips.Count; ++i)
		{
			if (m_clips[i].name == name)
			{
				return m_clips[i];
			}
		}
		
		return null;
	}
}
