/// <summary>
/// An enemy Level counts per CounterKey, to know the first one in and the last one out.
/// </summary>
public interface ICountedEnemy
{
	object CounterKey { get; }
}
