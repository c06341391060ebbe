/*
 * Drives in-level screen effects. Play raises the FPS menu's screen flag and starts the screen
 * tween, and Update clears the flag once more than 0.2 seconds have passed. It also watches the
 * tutorial context for a tip request and turns on the tip object after a delay.
 */
using UnityEngine;
using System.Collections;

public class UIHelper : MonoBehaviour {
    public UITweener screenEffect;
    public UITweener PolluteEffect;
    public GameObject TutorialTip;

    float lastTime;
    public void Play()
    {
        if (Level.Instance.GetFpsMenu() != null)
        {
            Level.Instance.GetFpsMenu().ScreenVisible = true;
        }
        screenEffect.Play();
        lastTime = Time.time;
    }

    public void Update()
    {
        if (Time.time - lastTime > 0.2f && Level.Instance.GetFpsMenu() != null)
        {
            Level.Instance.GetFpsMenu().ScreenVisible = false;
        }

        // The flag asks for the tip once: it is taken here and the tip comes up two seconds later.
        if (Level.Instance.ViewModelEx.Context.ModeTutorialUI.bShowTipdelay)
        {
            Level.Instance.ViewModelEx.Context.ModeTutorialUI.bShowTipdelay = false;
            StartCoroutine(TutorialProcess());
        }

    }

    IEnumerator TutorialProcess()
    {
        float delayTime = 2.0f;
        while (delayTime > 0)
        {
            yield return null;
            // The wait uses scaled frame time, so it stalls while timeScale is zero.
            delayTime -= Time.deltaTime;
        }
        TutorialTip.SetActive(true);
    }
}
