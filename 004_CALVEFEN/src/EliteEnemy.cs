/*
 * Displays a timed warning for an elite enemy on the shared "Panel-Enemy" UI panel. Start records
 * the real time and shows it, Update hides it once m_appearUITimeLast seconds pass, and OnDestroy
 * hides it too. Showing sets the texture and localized label and plays the sound.
 */
using UnityEngine;

[RequireComponent (typeof (Enemy))]
public class EliteEnemy : MonoBehaviour {
	
	public AudioClip m_appearSound;
	public float m_appearUITimeLast;
	public Texture m_appearTexture;
	public string m_appearLocName;

	private float m_appearTime;

	void Awake () {
	}

	void Start () {
		m_appearTime = Time.realtimeSinceStartup;
		Show(true);
	}

	void Update () {
		if(Time.realtimeSinceStartup - m_appearTime > m_appearUITimeLast) {
			Show(false);
		}
	}

	void OnDestroy() {
		Show(false);
	}

	void Show(bool bAppear) {
		GameObject panel = GameUIAPI.GetRootPanel("Panel-Enemy");
		if(panel == null) {
			return;
		}

		UIEliteEnemy uiEliteEnemy = panel.GetComponent<UIEliteEnemy>();
		if(uiEliteEnemy == null) {
			return;
		}

		if(bAppear) {
			uiEliteEnemy.EliteEnemy = this;
			panel.SetActive(true);
		}
		else {
			// Only the instance that last claimed the panel may hide it, so an older elite timing
			// out leaves a newer one's warning up.
			if(uiEliteEnemy.EliteEnemy == this) {
				panel.SetActive(false);
			}
			return;
		}


		UITexture texture = GameUIAPI.GetWidgetCompent<UITexture>("Panel-Enemy", "AppearTexture");
		if(texture != null) {
			texture.mainTexture = m_appearTexture;
		}

		UILabel lable = GameUIAPI.GetWidgetCompent<UILabel>("Panel-Enemy", "AppearLabel");
		if(lable != null) {
			lable.text = GameApp.Instance.LocalizationEx[m_appearLocName + "Warning"];
		}

		audio.PlayOneShot(m_appearSound);
	}
}
