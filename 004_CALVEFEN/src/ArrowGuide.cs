/*
 * Each frame turns to face the player, rotated 90 degrees about Y, and bobs vertically around
 * m_baseHeight while keeping its local x and z.
 */
using UnityEngine;

public class ArrowGuide : MonoBehaviour {

    public float m_hopDistance;
 
    private float m_baseHeight;

    // Update is called once per frame
	void Update () {
        transform.LookAt(Level.Instance.Player.transform);
        transform.Rotate(0f, 90f, 0f);
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, m_baseHeight + Mathf.PingPong(Time.time, m_hopDistance) - (m_hopDistance / 2f), this.transform.localPosition.z);
	}
}
