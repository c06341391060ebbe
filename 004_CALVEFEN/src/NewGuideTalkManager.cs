/*
 * Scene singleton that shows a named talk by activating its child object.
 */
using UnityEngine;

public class NewGuideTalkManager:MonoBehaviour
{
	public static NewGuideTalkManager Instance;

    public void Awake()
    {
        // A second instance only logs an error, and the latest one to wake replaces Instance.
        if (Instance != null)
        {
            Debuger.LogError("ApertureManager More than one!");
        }
        Instance = this;
    }

    public static void ShowTalk(string talkName)
    {
        if (Instance == null)
        {
            return;
        }
        Instance.ShowTalkInner(talkName);
    }
    public void ShowTalkInner(string talkName)
    {
        // Unmatched names are ignored, and talks are never hidden here.
        Transform tf = this.transform.Find(talkName);
        if (tf != null)
        {
            tf.gameObject.SetActive(true);
        }
    }

}
