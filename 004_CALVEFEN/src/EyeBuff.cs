/// <summary>
/// Blurred sight: the FPS menu shows the eye overlay while it lasts.
/// </summary>
public class EyeBuff : Buff
{
	protected override void OnBegin()
	{
		ShowEye(true);
	}

	protected override void OnEnd()
	{
		ShowEye(false);
	}

	private static void ShowEye(bool show)
	{
		var vm = Level.Instance.ViewModelEx;
		if (vm != null)
		{
			vm.Context.fpsMenu.EyeVisible = show;
		}
	}
}
