/// <summary>
/// A turret an enemy can put out of action for a while.
/// </summary>
public interface IInfluencableTurret
{
	void BreakDown(bool down);
}
