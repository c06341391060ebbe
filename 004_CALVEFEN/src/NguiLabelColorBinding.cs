/// <summary>
/// 标签变色数据绑定
/// </summary>

using UnityEngine;

[System.Serializable]
public class NguiLabelColorBinding : NguiBooleanBinding{
	//绑定后要改的颜色
	public Color m_Color;

	//表现层 UILabel,这里是为了变色
	private UILabel _UiLabelReceiver;

	//要改变颜色的texture的颜色保存
	private Color m_preColor;

	public override void Awake(){
		base.Awake();
		_UiLabelReceiver = gameObject.GetComponent<UILabel>();
		if(_UiLabelReceiver != null){
			// The color is kept at Awake so that a false value can restore it; later changes to
			// the label's color are not recorded.
			m_preColor = _UiLabelReceiver.color;
		}
	}

	protected override void ApplyNewValue(bool newValue){
		
		if(_UiLabelReceiver != null){
			// True applies m_Color and false the color kept at Awake; with no label, nothing
			// changes.
			_UiLabelReceiver.color = newValue? m_Color : m_preColor;
		}
	}



}
