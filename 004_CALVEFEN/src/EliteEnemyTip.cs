/*
 * Shows the shared "Panel-Enemy" warning when this elite enemy starts, setting its texture and
 * localized label and playing the appear sound. It hides the warning after m_appearUITimeLast real
 * seconds or when the enemy is destroyed. The panel remembers the last tip that showed it, and
 * only that tip can hide it, so an older elite cannot close a newer one's warning.
 */
using UnityEngine;

[RequireComponent( typeof(Enemy) )]

public class EliteEnemyTip : MonoBehaviour {
	public AudioClip m_appearSound;
	public float m_appearUITimeLast ;
	public Texture m_appearTexture ;
	public string m_appearLocName ;
	private float m_appearTime ;

	void Awake(){
	}
	
	void Start(){
		m_appearTime = Time.realtimeSinceStartup ;
		Show(true);
	}
	void Update(){		
		if(Time.realtimeSinceStartup - m_appearTime > m_appearUITimeLast ){
			Show(false);
		}
	}
	void OnDestroy(){
		Show(false);
	}

	void Show(bool bAppear){
		GameObject root = GameUIAPI.GetRootPanel("Panel-Enemy");
		if(root==null) return ;
		UIEliteEnemy panel = root.GetComponent<UIEliteEnemy>();
		if(panel==null)return ;
		if(bAppear){
			panel.EliteEnemyTip = this ;
			root.SetActive(true);
		}else{
			if(panel.EliteEnemyTip == this ){
				root.SetActive(false);
			}
			return ;
		}

		UITexture iconTex = GameUIAPI.GetWidgetCompent<UITexture>("Panel-Enemy" , "AppearTexture" );
		if(iconTex!=null)
		{
			iconTex.mainTexture = m_appearTexture ;
		}

		UILabel iconLabel = GameUIAPI.GetWidgetCompent<UILabel>("Panel-Enemy" , "AppearLabel" );
		if(iconLabel!=null)
		{
			// The localization key is the name plus "Warning", so "Wolf" looks up "WolfWarning".
			iconLabel.text = GameApp.Instance.LocalizationEx[ m_appearLocName + "Warning" ];
		}
		audio.PlayOneShot( m_appearSound );
	}
}
