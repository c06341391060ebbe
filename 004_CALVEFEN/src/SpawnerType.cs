/// <summary>
/// Normal spawners send the level's enemies; Box spawners drop supply boxes and do not count as
/// the level's spawners.
/// </summary>
public enum SpawnerType
{
	Normal,
	Box
}
