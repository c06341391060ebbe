/// <summary>
/// The side an actor fights for; actors of one team do not damage each other.
/// </summary>
public enum Team
{
	Computer,
	Player,
}
