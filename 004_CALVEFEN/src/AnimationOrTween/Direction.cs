/*
 * Signed playback direction: minus one reverses, one plays forward, zero toggles.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
