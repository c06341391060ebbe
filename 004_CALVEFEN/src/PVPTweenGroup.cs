/*
 * Drives NGUI tween animations on a group of UI objects. Play restarts every tweener on the listed
 * panels and the main panel, while the button and drag panel tweeners only change direction from
 * their current point; Reset hides the main panel and plays the button and drag panel tweens
 * backward.
 */
using UnityEngine;

public class PVPTweenGroup : MonoBehaviour {

    public GameObject m_button;
    public GameObject m_mainPanel;

    public GameObject m_dragPanel;

    public GameObject[] m_Panels;

    /// <summary>
    /// Unity also calls a public Reset on a MonoBehaviour when the component is added or reset in
    /// the editor.
    /// </summary>
    public void Reset() {
        if ( m_mainPanel != null ) {
            m_mainPanel.SetActive( false );
        }

        if ( m_button != null ) {
            Play( m_button, false );
        }
        if ( m_dragPanel != null ) {
            Play( m_dragPanel, false );
        }

    }

    public void Play( bool farward ) {
        if ( m_Panels != null ) {
            foreach ( GameObject p in m_Panels ) {
                UITweener[] uits = p.GetComponents<UITweener>();
                foreach ( UITweener u in uits ) {
                    if ( u != null ) {
                        // Resetting first restarts each tween from its beginning, unlike the
                        // button and drag panel, which keep their current progress.
                        u.Reset();
                        u.Play( farward );
                    }
                }
            }
        }
        if ( m_mainPanel != null ) {
            UITweener[] uits = m_mainPanel.GetComponents<UITweener>();
            foreach ( UITweener u in uits ) {
                if ( u != null ) {
                    u.Reset();
                    u.Play( farward );
                }
            }
        }

        if ( m_button != null ) {
            Play( m_button, farward );
        }
        if ( m_dragPanel != null ) {
            Play( m_dragPanel, farward );
        }

    }

    private void Play( GameObject go, bool farward ) {
        UITweener[] uits = go.GetComponents<UITweener>();
        foreach ( UITweener u in uits ) {
            if ( u != null ) {
                u.Play( farward );
            }
        }
    }
}
