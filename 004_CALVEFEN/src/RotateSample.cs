using UnityEngine;

//This class was used to generate sample gifs for the iTween documentation,
//it generates motion to illustrate functionality.

public class RotateSample : MonoBehaviour {
	
	void Start () {
		// Loops back and forth a quarter turn about x after a 0.4 s delay.
		iTween.RotateBy(gameObject,iTween.Hash("x",.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
