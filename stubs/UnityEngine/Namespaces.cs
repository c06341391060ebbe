// Stands in for the Unity engine: sub-namespaces the game imports without using any of their types.
namespace UnityEngine.Playables
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.SceneManagement
{
	internal static class NamespaceMarker
	{
	}
}
