// Stands in for the (unidentified) EasyGame plug-in: only its namespace, which Killer.cs imports and does not use.
namespace EasyGame
{
	internal static class EasyGameNamespace
	{
	}
}
