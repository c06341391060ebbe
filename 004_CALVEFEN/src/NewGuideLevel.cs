/*
 * Shows the level at which the guide entry named by locname unlocks, and hides this object once
 * the player's level reaches it or no entry with that name exists.
 */
using UnityEngine;
using CALVEFEN;

public class NewGuideLevel : MonoBehaviour {
    public string locname = string.Empty;
    /// <summary>
    /// Starts at -1 so the first frame that has a profile always runs the check; after that the
    /// lookup reruns only when the level changes.
    /// </summary>
    private int nCurrLev = -1;
    void Start(){
        var comp = transform.FindChild("Label-value").GetComponent<UILabel>();
        var nguf = GameApp.Instance.GuideLevel.FindByName(locname);
        if (nguf != null)
        {
            comp.text = nguf.Lev.ToString();
        }
    }
    void Update(){
        PlayerProfile Profile = GameApp.Instance.Profile;
        if (Profile != null) {
            if (Profile.Level == nCurrLev) {
                return;
            } else {
                nCurrLev = Profile.Level;
            }
        }else{
            return;
        }
        var conf = GameApp.Instance.GuideLevel.FindByName(locname);
        // With Lev 5, a player at level 5 or above hides the object.
        if (conf != null && Profile.Level >= conf.Lev)
        {
            gameObject.SetActive(false);
        }
        if (conf == null)
        {
            gameObject.SetActive(false);
        }
    }
}
