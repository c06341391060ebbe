/*
 * The hint kinds; HT_None is also what an unknown name parses to.
 */
namespace CALVEFEN
{
	public enum HintType
	{
		HT_None
	}
}
