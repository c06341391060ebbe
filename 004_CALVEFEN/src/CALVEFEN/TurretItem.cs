/*
 * A held turret; TypeInfo and ResName read straight through the ItemType given to the base.
 */
namespace CALVEFEN
{
	public class TurretItem : ItemBase, IUpgradableItem
	{
		public TurretItem(ItemType type, int count)
			: base(type, count)
		{
		}

		public ItemType TypeInfo
		{
			get { return m_type; }
		}

		public string ResName
		{
			get { return m_type.ResName; }
		}
	}
}
