/*
 * Disable choice whose nonzero values share signs with Direction's Forward and Reverse.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DoNotDisable = 0,
        DisableAfterForward = 1,
        DisableAfterReverse = -1,
    }
}
