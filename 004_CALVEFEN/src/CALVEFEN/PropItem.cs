/*
 * A held prop; TypeInfo casts its base type back to PropItemType, through which Operation and
 * ResName are read.
 */
namespace CALVEFEN
{
	public class PropItem : ItemBase, IUpgradableItem
	{
		public PropItem(PropItemType type, int count)
			: base(type, count)
		{
		}

		public PropItemType TypeInfo
		{
			get { return (PropItemType)m_type; }
		}

		public PropItemType.OperationMode Operation
		{
			get { return TypeInfo.Operation; }
		}

		public string ResName
		{
			get { return m_type.ResName; }
		}
	}
}
