namespace CALVEFEN.Input
{
	/// <summary>
	/// Marks the namespace CALVEFEN.Input, which ProfileLayer.cs and TacticsViewLayer.cs import;
	/// the game's input types (TouchInputData, InputManager) are in CALVEFEN.
	/// </summary>
	internal static class InputNamespace
	{
	}
}
