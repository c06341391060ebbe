// Stands in for the (unidentified) Aperture plug-in: only its namespaces Aperture and Aperture.Common, which game files import and do not use.
namespace Aperture
{
	internal static class ApertureNamespace
	{
	}
}

namespace Aperture.Common
{
	internal static class ApertureCommonNamespace
	{
	}
}
