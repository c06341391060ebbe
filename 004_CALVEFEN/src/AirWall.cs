/*
 * Shows this object's renderer while the player is closer than detectingRange and hides it
 * otherwise, rechecking every frame.
 */
using UnityEngine;

public class AirWall : MonoBehaviour {
    public float detectingRange;
    /// <summary>
    /// Starts true so the first out-of-range frame really disables the renderer. Show and Hide act
    /// only when the state changes.
    /// </summary>
    private bool bShow = true;

    // Update is called once per frame
    void Update()
    {
        PlayerController player = Level.Instance.Player;
        if (player != null && Vector3.Distance(transform.position, player.transform.position) < detectingRange)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    void Start()
    {
    }

    void Show()
    {
        if (bShow)
            return;
        bShow = true;
        if (gameObject.renderer)
        {
           gameObject.renderer.enabled = true;
        }
    }

    void Hide()
    {
        if (!bShow)
            return;

        bShow = false;
        if (gameObject.renderer)
        {
            gameObject.renderer.enabled = false;
        }
    }
}
