/// <summary>
/// A target the player must keep alive; Level lists them in ProtectTargets.
/// </summary>
public interface IProtectTarget : IAttackTarget
{
}
