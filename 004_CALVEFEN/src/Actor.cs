/*
 * Base component for scene objects: it registers itself with the level singleton in Awake and
 * unregisters at most once, at the latest on destroy. It carries a team, an optional hint texture
 * drawn by GuiProc, and an Enable/Pause pair that together drive Unity's enabled flag. StartAfter,
 * if assigned, is invoked from Start.
 */
using CALVEFEN;
using UnityEngine;
using System.Xml.Serialization;
using Serialization;

public interface IPause {
	bool Pause { set; get; }
}

public class Actor : MonoBehaviour, IPause {
    public delegate void DelegateInitFinish(Actor actor);
	
	public Texture m_texHint;
	
	/// <summary>
	/// Requested state, seeded from enabled in Awake; Unity's enabled is true only while this is
	/// true and m_pause is false.
	/// </summary>
	bool m_enable;
	bool m_pause;
	/// <summary>
	/// Guards UnregisterFromLevel so an explicit call followed by OnDestroy unregisters only once.
	/// </summary>
	bool m_unregistered;

	public DelegateInitFinish StartAfter;

	protected Team m_team=Team.Computer;
    public Team Team { 
        get { return m_team; } 
        set { m_team = value; } 
    }
	
	public bool InSameTeam(Team team) {
		return m_team == team;
	}

    protected virtual void Awake() {
		m_enable = enabled;
        if (Level.Instance!=null) {
            Level.Instance.RegisterActor(this);
        }
    }

    protected virtual void Start() {
		if (StartAfter != null) {
			StartAfter(this);
		}
    }

    // Use this for every frame updates.
    protected virtual void Update() {
    }
	
    protected void OnDestroy() {
		UnregisterFromLevel ();
    }
	
	protected void UnregisterFromLevel() {
		if (!m_unregistered) {
			if (Level.Instance)
				Level.Instance.UnregisterActor (this);
			m_unregistered = true;
		}
	}

    /// <summary>
    /// Process the GUI of this actor.
    /// * If you want to display a progress bar for this actor, do it in this function
    /// </summary>
    public virtual void GuiProc() {
		Vector2 scrPos; 
        // Drawing needs a hint texture, an enabled FPS layer and a true result from
        // CalculateOffScreenPosition, which fills scrPos.
        if (m_texHint != null && Level.Instance.Player.m_layerFps != null && Level.Instance.Player.m_layerFps.Enabled &&
            GuiUtilities.CalculateOffScreenPosition (out scrPos, Level.Instance.Player.m_layerFps.Camera, transform.position, 25.0f)) {
            Rect r = new Rect(scrPos.x, scrPos.y, m_texHint.width, m_texHint.height);
            // Shifts the texture 20 pixels up and left of scrPos.
            r.x -= 20;
            r.y -= 20;
            GUI.DrawTexture(r, m_texHint);
    	}
	}
	
	public bool Enable {
		get {
			return m_enable;
		}
		set {
			if (m_enable==value) return;
			m_enable=value;
			if (!value) {
				enabled=value;
			} else {
				// Enabling while paused leaves the component off until Pause is cleared.
				enabled=!m_pause;
			}
		}
	}
	
	public virtual bool Pause {
		get {
			return m_pause;
		}
		set {
			if (m_pause==value) return;
			m_pause=value;
			if (value) {
				enabled=false;
			} else {
				// Unpausing restores m_enable, so an actor disabled during the pause stays off.
				enabled=m_enable;
			}
		}
	}

	public virtual void OnReborn() {
	}

    /// <summary>
    /// Calls are dropped at compile time unless _DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("_DEBUG")]
    public void AIDebugPrint(string text) {
        print(string.Format("[{0}] {1}", name, text));
    }
}
