/// <summary>
/// How a spawner picks its next template: at random or in turn.
/// </summary>
public enum SpawnerOrder
{
	Random,
	Order
}
