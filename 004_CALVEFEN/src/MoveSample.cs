using UnityEngine;

//This class was used to generate sample gifs for the iTween documentation,
//it generates motion to illustrate functionality.
public class MoveSample : MonoBehaviour {
	
	void Start () {
		// Loops back and forth two units along x after a 0.1 s delay.
		iTween.MoveBy(gameObject,iTween.Hash("x",2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));	
	}
}
