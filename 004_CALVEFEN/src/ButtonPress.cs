/*
 * Swaps two sprites on an NGUI button: the hidden sprite starts off, shows while the button is
 * pressed and hides again on release.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ButtonPress : MonoBehaviour
{
    private UIButton button;
    public UISprite Hidesprite;
    public UISprite Basesprite;

    void Awake()
    {
        button = gameObject.GetComponent<UIButton>();
        if (Hidesprite)
        {
            Hidesprite.enabled = false;
        }

    }
    void OnPress(bool isPressed)
    {
        // Disabled buttons keep their current sprites.
        if (button.isEnabled && Hidesprite != null)
        {
            Hidesprite.enabled =  isPressed; 
            Basesprite.enabled =  !isPressed;
        }
    }
}
