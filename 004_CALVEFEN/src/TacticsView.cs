/// <summary>
/// One layout of the tactics (overhead) view; its children are the Camera, the CameraLimiter_A
/// and _B corners and the TurretMap.
/// </summary>
public class TacticsView : Actor
{
	public int index;
}
