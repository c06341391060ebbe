/*
 * Extends AnimationInfo with directional run, select, unselect and reload clip names and
 * configures the Animation for them. SetAnimationInfo(Transform) is meant to be called once the
 * character's hierarchy exists: it puts locomotion clips on layer 0 with normal blending and
 * action clips on layer 2 with additive blending, then limits the action clips to the spine so
 * they play over the legs' movement.
 */
using UnityEngine;

/// <summary>
/// 各種PVPキャラクターが持つ
/// </summary>
public class PVPAnimationInfo : AnimationInfo
{
    /// <summary>
    /// Kept so SetAnimationInfo can change the clip states after construction.
    /// </summary>
    private Animation m_anim;

    private string m_run_f;
    private string m_run_l;
    private string m_run_r;
    private string m_run_b;

    private string m_select;
    private string m_unselect;
    private string m_reload;

    public PVPAnimationInfo( Animation anim )
        : base( anim )
    {
        m_anim = anim;

        m_select = "Select";
        m_unselect = "Unselect";
        m_reload = "Reload";


        m_run_f = "Run_F";
        m_run_l = "Run_L";
        m_run_r = "Run_R";
        m_run_b = "Run_B";
    }

    public void SetAnimationInfo( Transform trans )
    {
        SetAnimationInfo( new[] { RunF }, 0, AnimationBlendMode.Blend );
        SetAnimationInfo( new[] { RunL }, 0, AnimationBlendMode.Blend );
        SetAnimationInfo( new[] { RunR }, 0, AnimationBlendMode.Blend );
        SetAnimationInfo( new[] { RunB }, 0, AnimationBlendMode.Blend );
        // Walk is null when no Walk clip exists; the private overload returns early on a null
        // array.
        SetAnimationInfo( Walk, 0, AnimationBlendMode.Blend );
        SetAnimationInfo( new[] { "Idle" }, 0, AnimationBlendMode.Blend );

        SetAnimationInfo( new[] { Reload }, 2, AnimationBlendMode.Additive );
        SetAnimationInfo( new[] { Select }, 2, AnimationBlendMode.Additive );
        SetAnimationInfo( new[] { Unselect }, 2, AnimationBlendMode.Additive );
        SetAnimationInfo( new[] { "Attack" }, 2, AnimationBlendMode.Additive );

        // AddMixingTransform recurses into children by default, so these four clips drive the
        // spine and everything above it, leaving the legs to the layer 0 clips.
        Transform upper = trans.Find( "Mesh/Bip01/Bip01 Pelvis/Bip01 Spine" );
        m_anim[Reload].AddMixingTransform( upper );
        m_anim[Select].AddMixingTransform( upper );
        m_anim[Unselect].AddMixingTransform( upper );
        m_anim[Attack].AddMixingTransform( upper );
    }

    private void SetAnimationInfo( string[] anims, int layer, AnimationBlendMode mode )
    {
        if( anims == null ) { return; }

        foreach( string anim in anims )
        {
            m_anim[anim].layer = layer;
            m_anim[anim].blendMode = mode;
        }
    }

    private void AddMixingTransform( Transform trans, string[] anims )
    {
        if( anims == null ) { return; }

        foreach( string anim in anims )
        {
            m_anim[anim].AddMixingTransform( trans );
        }
    }

    public string RunF
    {
        get { return m_run_f; }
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
        get { return m_unselect; }
    }

    public string Select
    {
        get { return m_select; }
    }

    public string Reload
    {
        get { return m_reload; }
    }
}
