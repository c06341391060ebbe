// Stands in for the Serialization plug-in (likely UnitySerializer): only its namespace, which Actor.cs imports and does not use.
namespace Serialization
{
	internal static class SerializationNamespace
	{
	}
}
