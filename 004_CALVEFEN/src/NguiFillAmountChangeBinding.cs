/// <summary>
/// 渐变进度条
/// </summary>

using UnityEngine;



[System.Serializable][AddComponentMenu("NGUI/NData/FillAmoutChange Binding")]
public class NguiFillAmountChangeBinding : NguiFillAmountBinding{
	private float timeBegin;
	private float _fromValue = -1;	
	private float _toValue = -1;	
	public float time = 1;

	/// <summary>
	/// The animation starts from the sprite's current fill, so a value that arrives mid-animation
	/// continues from where the bar stands.
	/// </summary>
	protected override void ApplyNewCustomBoundsValue(double val){
	    if (_UiSpriteReceiver != null) {
			_fromValue = _UiSpriteReceiver.fillAmount;
			_toValue = (float)val;

			timeBegin = Time.time;
		}
	}
	
	void Update(){
		if(_fromValue != _toValue){
			// Lerp clamps its factor, so with time 1 the fill settles on the target after one
			// second.
			_UiSpriteReceiver.fillAmount = Mathf.Lerp(_fromValue,_toValue,(Time.time - timeBegin)/time);
		}
	}
}
