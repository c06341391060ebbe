// Stands in for the (unidentified) GameGUI plug-in: only its namespace, which WarehouseMenu.cs imports and does not use.
namespace GameGUI
{
	internal static class GameGUINamespace
	{
	}
}
