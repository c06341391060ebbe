using EZData;

/// <summary>
/// One property row of UpgradeDataInfo.PropertyData.
/// </summary>
public class UpgradeData : Context
{
}
