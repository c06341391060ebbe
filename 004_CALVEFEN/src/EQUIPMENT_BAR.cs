/// <summary>
/// The turret bar: ICON_MAX slots, as the profile's turret selection.
/// </summary>
public enum EQUIPMENT_BAR
{
	ICON_MAX = 5
}
