// Stands in for the (unidentified) gk plug-in: only its namespace, which WarehouseMenu.cs imports and does not use.
namespace gk
{
	internal static class GkNamespace
	{
	}
}
