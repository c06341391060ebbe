/*
 * On Awake, moves this object under the Panel-FPS root panel and slides it in local space from
 * srcPosition to destPosition while scaling every child by destScale. It destroys the object when
 * the move completes.
 */
using UnityEngine;

class iTweenControl : MonoBehaviour
{
	public Vector3 	srcPosition		= new Vector3(0.0f, -154.0f, 0.0f);
	public Vector3 	destPosition	= Vector3.zero;
	public Vector3	destScale		= Vector3.one;
	public float	durationTime	= 1f;
	public iTween.EaseType	easeType = iTween.EaseType.linear;

	private void Awake()
	{
		iTweenControl iTweenControl = GetComponent<iTweenControl>();

		GameObject rootPanel = GameUIAPI.GetRootPanel ( "Panel-FPS" );
		transform.parent = rootPanel.transform;
		transform.localPosition = iTweenControl.srcPosition;
		// Reparenting keeps the world pose, so local scale and rotation are reset to defaults.
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		
		iTween.MoveTo(gameObject, iTween.Hash("position", iTweenControl.destPosition, "islocal", true, "time", iTweenControl.durationTime, "easetype", iTweenControl.easeType, "onupdate", "OnUpdate", "onupdatetarget", gameObject, "oncomplete", "OnReachTheDest", "oncompletetarget", gameObject, "oncompleteparams", gameObject));
		foreach ( Transform badge in transform ) {
			// Scales each axis separately: a child at (2,2,1) with destScale (0.5,0.5,1) ends at
			// (1,1,1).
			iTween.ScaleTo(badge.gameObject, iTween.Hash("scale", new Vector3(badge.localScale.x * destScale.x, badge.localScale.y * destScale.y, badge.localScale.z * destScale.z),"time", iTweenControl.durationTime, "easetype", iTweenControl.easeType));
		}
	}

	public void OnReachTheDest ( Object target ) {
		Destroy(target);
	}

	/// <summary>
	/// Named as the move's onupdate callback; its body is empty.
	/// </summary>
	public void OnUpdate () {
		
	}
}
