/*
 * Gathers the clip names an Animation holds for each action, grouping numbered variants under a
 * base name, and hands out a random variant when a caller asks for one. The constructor fills
 * every name list once, so the lists reflect the clips present at that moment. The static Play and
 * ContinuousPlay set a clip's speed and cross-fade into it, and ContinuousPlay keeps a variant
 * that is already playing rather than switching to another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationInfo
{
    string[] m_run;
    string[] m_walk;
    string[] m_death;
    string[] m_hurt;
    string m_attack;
    string m_idle;
    /// <summary>
    /// Picked once in the constructor, so RandomWalk keeps returning the same variant for the life
    /// of this object, unlike the other Random properties.
    /// </summary>
    string m_current_walk;

    public AnimationInfo( Animation anim )
    {
        m_attack = "Attack";
        m_idle = "Idle";

        m_run = CollectClipNames( anim, "Run" );
        m_walk = CollectClipNames( anim, "Walk" );
        m_death = CollectClipNames( anim, "Death" );
        m_hurt = CollectClipNames( anim, "Hurt" );

        m_current_walk = RandomElement( m_walk );
    }

    /// <summary>
    /// Returns the base name followed by name2, name3 and so on, up to the first missing number.
    /// For clips Run, Run2, Run3 and Run5 this yields Run, Run2, Run3. Returns null, not an empty
    /// array, when the base clip is absent.
    /// </summary>
    protected string[] CollectClipNames( Animation anim, string name )
    {
        if( !anim.GetClip( name ) )
        {
            return null;
        }

        List<string> list = new List<string>();

        list.Add( name );

        int idx = 2;

        while( true )
        {
            var clip_name = string.Format( "{0}{1}", name, idx );
            if( !anim.GetClip( clip_name ) )
            {
                break;
            }
            else
            {
                list.Add( clip_name );
                idx++;
            }
        }

        return list.ToArray();
    }

    public string Attack
    {
        get
        {
            return m_attack;
        }
    }

    public string Idle
    {
        get
        {
            return m_idle;
        }
    }

    public string[] Run
    {
        get
        {
            return m_run;
        }
    }

    public string[] Walk
    {
        get
        {
            return m_walk;
        }
    }

    public string[] Death
    {
        get
        {
            return m_death;
        }
    }

    public string[] Hurt
    {
        get
        {
            return m_hurt;
        }
    }

    public string RandomRun
    {
        get
        {
            return RandomElement( m_run );
        }
    }

    public string RandomWalk
    {
        get
        {
            return m_current_walk;
        }
    }

    public string RandomDeath
    {
        get
        {
            return RandomElement( m_death );
        }
    }

    public string RandomHurt
    {
        get
        {
            return RandomElement( m_hurt );
        }
    }

    public string RandomElement( string[] names )
    {
        if( names == null || names.Length == 0 )
        {
            return null;
        }

        // Range with int bounds excludes the maximum, so every index from 0 to Length-1 can be
        // chosen.
        return names[UnityEngine.Random.Range( 0, names.Length )];
    }

    public static void SetLayer( Animation anim, string[] names, int layer )
    {
        foreach( string name in names )
        {
            anim[name].layer = layer;
        }
    }

    public static void Play( Animation anim, string clipName, float playbackSpeed, float fadeLength = 0.3f )
    {
        if( anim[clipName] != null )
        {
            anim[clipName].speed = playbackSpeed;
            anim.CrossFade( clipName, fadeLength );
        }
    }

    public static void ContinuousPlay( Animation anim, string clipName, float playbackSpeed, string[] clipSet, float fadeLength = 0.3f )
    {
        // If any clip of the set is already playing, the first one found replaces the requested
        // clip, so the running variant is cross-faded into again instead of jumping to a different
        // variant.
        foreach( string name in clipSet )
        {
            if( anim.IsPlaying( name ) )
            {
                clipName = name;
                break;
            }
        }

        Play( anim, clipName, playbackSpeed, fadeLength );
    }
}
