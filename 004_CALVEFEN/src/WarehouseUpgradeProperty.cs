/// <summary>
/// One selectable property row of an upgrade line (UpgradeInfo): a name/value row like ItemProperty.
/// </summary>
public class WarehouseUpgradeProperty : ItemProperty
{
}
