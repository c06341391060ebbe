/*
 * A held package; it adds nothing to ItemBase beyond its type.
 */
namespace CALVEFEN
{
	public class PackageItem : ItemBase
	{
		public PackageItem(PackageItemType type, int count)
			: base(type, count)
		{
		}
	}
}
