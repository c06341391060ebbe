/// <summary>
/// Chooses whether a binding's starting value is read from model or view.
/// </summary>
public enum NguiBindingInitialValue
{
	TakeFromModel = 0,
	TakeFromView = 1
}
