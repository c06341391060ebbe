/// <summary>
/// Which way a bound value flows; TwoWay is the zero default.
/// </summary>
public enum NguiBindingDirection
{
	TwoWay = 0,	//双向
	ModelToViewOnly = 1,	//（数据层）model -> view（UI层）单向
	ViewToModelOnly = 2	//（UI层）view -> （数据层）model单向		（实现效果：UI层改变了数据层也会改变）
}
