/*
 * Parents itself at a pawn's UI slot height, then each frame faces the player and bobs around that
 * height.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    public float m_hopDistance;

    private float m_baseHeight;

    public void Initialize (Pawn pawn) {
        this.transform.parent = pawn.transform;
        m_baseHeight = pawn.UiSlot.transform.localPosition.y;
        this.transform.localPosition = new Vector3(0f, m_baseHeight, 0f);
    }

    
    // Update is called once per frame
	void Update () {
        transform.LookAt(Level.Instance.Player.transform);
        transform.Rotate(0f, 90f, 0f);
        // Centred bob: with hop 1, PingPong gives 0 to 1, and minus 0.5 gives -0.5 to 0.5.
        this.transform.localPosition = new Vector3(0f, m_baseHeight + Mathf.PingPong(Time.time, m_hopDistance) - (m_hopDistance/2f), 0f);
	}
}
