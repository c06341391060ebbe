/*
 * Holds the most recently awakened instance statically so any caller can restart the tween on its
 * GameObject.
 */
using UnityEngine;

public class TweenerControl : MonoBehaviour {
	public static TweenerControl Instance = null;	
	
	void Awake () {
		Instance = this;
	}

	public static void ResetPosition () {
		// Calls made before any Awake has run do nothing.
		if (null == Instance)	return;
		
		UITweener tween = Instance.gameObject.GetComponent<UITweener>();
		if (null != tween) {
			tween.Reset();
			tween.enabled = true;
		}
	}
}
