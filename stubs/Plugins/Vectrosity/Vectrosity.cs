// Stands in for the Vectrosity line-drawing plug-in: only its namespace, which FpsMenuUi.cs imports and does not use.
namespace Vectrosity
{
	internal static class VectrosityNamespace
	{
	}
}
