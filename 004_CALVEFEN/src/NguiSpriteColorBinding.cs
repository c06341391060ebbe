/// <summary>
/// 精灵变色数据绑定
/// </summary>

using UnityEngine;

[System.Serializable]
public class NguiSpriteColorBinding : NguiBooleanBinding{
	//绑定后要改的颜色
	public Color m_Color;

	//表现层 UISprite,这里是为了变色
	private UISprite _UiSpriteReceiver;

	//要改变颜色的texture的颜色保存
	private Color m_preColor;

	public override void Awake(){
		base.Awake();
		_UiSpriteReceiver = gameObject.GetComponent<UISprite>();
		if(_UiSpriteReceiver != null){
			// The color is kept at Awake so that a false value can restore it; later changes to
			// the sprite's color are not recorded.
			m_preColor = _UiSpriteReceiver.color;
		}
	}

	protected override void ApplyNewValue(bool newValue){
		
		if(_UiSpriteReceiver != null){
			// True applies m_Color and false the color kept at Awake; with no sprite, nothing
			// changes.
			_UiSpriteReceiver.color = newValue? m_Color : m_preColor;
		}
	}



}
