/*
 * Extends the AI controller with directional run clips and weapon Select, Unselect and Reload
 * clips. SetAnimationInfo(Transform) is called after construction with the character's root. It
 * puts locomotion on layer 0 with Blend mode, and it puts the weapon actions and Attack on layer 2
 * with Additive mode, limited to the spine bone. This lets the upper-body actions play over the
 * legs. Because this runs after the base constructor, it replaces that constructor's layer 1 for
 * Attack with layer 2.
 */
using UnityEngine;

public class PVPAnimationController : AIAnimationController 
{
	private string m_run_f;
	private string m_run_l;
	private string m_run_r;
	private string m_run_b;
	
	private string m_select;
	private string m_unselect;
	private string m_reload;
	
	public PVPAnimationController( PVPDefender defender ) : base( defender )
	{
		m_select = "Select";
		m_unselect = "Unselect";
		m_reload = "Reload";
		m_run_f = "Run_F";
		m_run_l = "Run_L";
		m_run_r = "Run_R";
		m_run_b = "Run_B";
	}
	
	public void SetAnimationInfo(Transform trans)
	{
		SetAnimationInfo( new []{RunF}, 0, AnimationBlendMode.Blend );
		SetAnimationInfo(new []{RunL}, 0, AnimationBlendMode.Blend );
		SetAnimationInfo(new []{RunR}, 0, AnimationBlendMode.Blend );
		SetAnimationInfo(new []{RunB}, 0, AnimationBlendMode.Blend );
		SetAnimationInfo( Walk, 0, AnimationBlendMode.Blend );
		SetAnimationInfo(new []{"Idle"}, 0, AnimationBlendMode.Blend );
		
		SetAnimationInfo( new []{Reload}, 2, AnimationBlendMode.Additive );
		SetAnimationInfo( new []{Select}, 2, AnimationBlendMode.Additive );
		SetAnimationInfo( new []{Unselect}, 2, AnimationBlendMode.Additive );
		SetAnimationInfo( new []{"Attack"}, 2, AnimationBlendMode.Additive );
		
		// Unity's AddMixingTransform recurses by default, so each of these clips drives only the
		// spine bone and the bones below it.
		Transform spine = trans.Find("Mesh/Bip01/Bip01 Pelvis/Bip01 Spine");
		m_animAssist[Reload].AddMixingTransform(spine);
		m_animAssist[Select].AddMixingTransform(spine);
		m_animAssist[Unselect].AddMixingTransform(spine);
		m_animAssist[Attack].AddMixingTransform(spine);
	}
	
	/// <summary>
	/// Writes the layer and blend mode into the AnimationState for each name given, and skips a
	/// null array.
	/// </summary>
	private void SetAnimationInfo( string[] anims, int layer, AnimationBlendMode mode ) 
	{
		if( anims == null )
			return;
		
		foreach( string anim in anims ) 
		{
			m_animAssist[anim].layer = layer;
			m_animAssist[anim].blendMode = mode;
		}
	}
	
	/// <summary>
	/// Adds trans as a mixing transform to every named clip, and skips a null array.
	/// </summary>
	private void AddMixingTransform( Transform trans, string[] anims ) 
	{
		if( anims == null )
			return;
		
		foreach( string anim in anims )
		{
			 m_animAssist[anim].AddMixingTransform(trans);
		}
	}
	
	public string RunF
	{
		get{ return m_run_f; }
	}
	
	public string RunL
	{
		get { return m_run_l; }
	}
	
	public string RunR
	{
		get { return m_run_r; }
	}
	
	public string RunB
	{
		get { return m_run_b; }
	}
	
	public string Unselect
	{
		get{ return m_unselect; }
	}
	
	public string Select
	{
		get{ return m_select; }
	}
	
	public string Reload
	{
		get{ return m_reload; }
	}
}
