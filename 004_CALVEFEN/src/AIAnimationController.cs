/*
 * Builds sets of animation clip names for an AI pawn by asking the assist which numbered variants
 * of each base name exist, and hands out random picks from those sets. The constructor collects
 * the Run, Walk, Death and Hurt sets and fixes one walk variant. It then uses the base SetLayer to
 * put Attack and every Hurt clip on layer 1 and every Death clip on layer 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIAnimationController : AnimationController
{
	private string[] m_run = null;
	private string[] m_walk = null;
	private string[] m_death = null;
	private string[] m_hurt = null;
	
	private string m_attack;
	private string m_idle;
	
	private string m_current_walk;
	
	public AIAnimationController(AiPawn pawn) : base( pawn.gameObject )
	{
		m_attack = "Attack";
		m_idle	 = "Idle";
		
		m_run = CollectClips("Run");
		m_walk = CollectClips("Walk");
		
		m_death = CollectClips("Death");
		m_hurt = CollectClips("Hurt");
		
		// The walk variant is drawn only once, here, so RandomWalk gives the same clip for this
		// controller's whole life, while RandomRun draws again on each read.
		m_current_walk = RandomElement(m_walk);
		
		SetLayer(m_attack, 1);
		if( m_hurt != null )
		{
			foreach( string anim in m_hurt )
			{
				SetLayer(anim, 1);
			}
		}
		
		if( m_death != null )
		{
			foreach( string anim in m_death )
			{
				SetLayer(anim, 2);
			}
		}
	}
	
	/// <summary>
	/// Picks one name from the given set with RandomElement and returns whatever the base Play
	/// returns for it.
	/// </summary>
	public bool RandomPlay( string[] animations, PlayMode mode = PlayMode.StopSameLayer )
	{
		return Play( RandomElement(animations), mode );
	}
	
	/// <summary>
	/// Gives null when there is no assist or no clip under the bare name. Otherwise it probes
	/// name2, name3 and so on, stopping at the first one missing. For example, Run, Run2 and Run3
	/// present gives {"Run","Run2","Run3"}, but a missing Run2 ends the search even if Run3 exists.
	/// </summary>
	protected string[] CollectClips( string name )
	{
		if( m_animAssist == null || m_animAssist.GetClip(name) == null )
			return null;
		
		List<string> clips = new List<string>();
		clips.Add(name);
		int index = 2;
		while( true )
		{
			string clip = string.Format("{0}{1}", name, index);
			if( m_animAssist.GetClip(clip) == null )
				break;
			
			clips.Add(clip);
			index++;
		}
		return clips.ToArray();
	}
	
	public string Attack
	{
		get{ return m_attack; }
	}
	
	public string Idle
	{
		get{ return m_idle; }
	}
	
	public string[] Run 
	{ 
		get { return m_run; } 
	}
	
	public string[] Walk 
	{ 
		get { return m_walk; } 
	}
	
	public string[] Death
	{
		get { return m_death; }
	}
	
	public string[] Hurt
	{
		get { return m_hurt; }
	}
	
	public string RandomRun
	{
		get { return RandomElement(m_run); }
	}
	
	public string RandomWalk
	{
		get { return m_current_walk; }
	}
	
	public string RandomDeath
	{
		get { return RandomElement(m_death); }
	}
	public string RandomHurt
	{
		get { return RandomElement(m_hurt); }
	}
	
	public string RandomElement( string[] names ) 
	{
		if (names == null || names.Length == 0) 
		{
			return null;
		}
		// The integer overload of Random.Range leaves out its upper bound, so the index runs from
		// 0 to Length-1.
		return names[Random.Range(0, names.Length)];
	}
}
