/*
 * Sets up and runs the in-game UI. Awake instantiates the view prefab, creates the UIRootInGame
 * context, binds the two together, and initializes every MenuPage under the new view, including
 * inactive ones. Update forwards each frame to the context objects that need per-frame work, since
 * they are not MonoBehaviours themselves. The remaining methods show or hide specific panels, or
 * run a short scale pulse on one button.
 */
using UnityEngine;
using CALVEFEN;
using EZData;

public class ViewModelInGame : MonoBehaviour
{
    public NguiRootContext View;
    public UIRootInGame Context;

    // Use this for initialization
    void Awake()
    {
        // View starts as the prefab reference and is replaced with the component on the new
        // instance. If that component is missing, Awake returns before Context is created.
        GameObject ui = (GameObject)GameObject.Instantiate(View.gameObject);

        View = ui.GetComponent<NguiRootContext>();
        if (View == null) return;

        Context = new UIRootInGame(this);

        View.SetContext(Context);

        // Passing true includes inactive children, so pages on hidden panels are initialized too.
        MenuPage[] menus = ui.transform.GetComponentsInChildren<MenuPage>(true);
        for (int i = 0; i < menus.Length; i++)
        {
            if (menus[i])
            {
                menus[i].Initialize(this);
            }
        }
    }

    void Start()
    {
        if (Level.Instance.GetFpsMenu() != null)
        {
            // The fire button's visibility follows the app's AutoAim setting.
            Level.Instance.GetFpsMenu().ShowFireButton = GameApp.Instance.AutoAim;
        }
    }

    public void ShowUI()
    {
        Context.fpsMenu.OnShow(true);
    }

    public void ShowTalk()
    {
        Context.talkUI.OnShow(true);
    }

    public void ShowBack(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-TaticViewBack", null);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-TaticViewBack", null, false, false);
        }
    }

    public void ShowVictory(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-Victory", null);
        }
        else 
        {
            GameUIAPI.ShowWindow("Panel-Victory", null, false, false);
        }
    }

    /// <summary>
    /// Scales the button to twice its size over one second, then OnTweenFinish scales it back to
    /// normal over one second. OnTweenFinish1 is empty, so the pulse runs once.
    /// </summary>
    public void StayScaleTween()
    {
        GameObject button = GameUIAPI.GetWidget("Panel-FPS", "Button-DownStation");
        if (button != null)
        {
            EventDelegate.Set(TweenScale.Begin(button, 1f, Vector3.one * 2f).onFinished, new EventDelegate.Callback(OnTweenFinish));
        }
    }

    void OnTweenFinish()
    {
        GameObject button = GameUIAPI.GetWidget("Panel-FPS", "Button-DownStation");
        if (button != null)
        {
            EventDelegate.Set(TweenScale.Begin(button, 1f, Vector3.one).onFinished, new EventDelegate.Callback(OnTweenFinish1));
        }
    }

    void OnTweenFinish1()
    {
    }

    /// <summary>
    /// Only these three sub-contexts get per-frame updates. MissionUi relies on this to close its
    /// panel on an outside touch.
    /// </summary>
    void Update()
    {
        Context.configUI.Update();
        Context.fpsMenu.Update();
        Context.missionMenu.Update();
    }
}
