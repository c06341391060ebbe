/*
 * Each frame, copies the crosshair sprite name and color from the FPS menu onto objSight's sprite,
 * and skips the frame when either is missing.
 */
using UnityEngine;

public class AimShow : MonoBehaviour {


    public GameObject objSight;





    private void Start()
    {


	}
	
    private void Update()
    {
        if (objSight == null)
        {
            return;
        }
        UISprite tempSpr = objSight.GetComponent<UISprite>();
        if(Level.Instance.GetFpsMenu()!=null)
        {
            tempSpr.spriteName = Level.Instance.GetFpsMenu().SightIcon;
            tempSpr.color = Level.Instance.GetFpsMenu().SightColor;
        }
        
	}
}
