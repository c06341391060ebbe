namespace CALVEFEN
{
	public class WeaponItem : ItemBase, IUpgradableItem
	{
		public WeaponItem(WeaponItemType type, int count)
			: base(type, count)
		{
		}

		public WeaponItemType.WeaponCategory Category
		{
			// The constructor only takes a WeaponItemType, which both casts rely on.
			get { return ((WeaponItemType)m_type).Category; }
		}

		public string ThirdResName
		{
			get { return ((WeaponItemType)m_type).ThirdResName; }
		}
	}
}
