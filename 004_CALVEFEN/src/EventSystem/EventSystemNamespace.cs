namespace EventSystem
{
	/// <summary>
	/// Marks the namespace EventSystem, which ProfileLayer.cs and TacticsViewLayer.cs import and
	/// take no type from.
	/// </summary>
	internal static class EventSystemNamespace
	{
	}
}
