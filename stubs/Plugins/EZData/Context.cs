// Stands in for EZData's (NData's) Context: the base of the view-model classes that bindings read by path.
namespace EZData
{
	public class Context
	{
	}
}
