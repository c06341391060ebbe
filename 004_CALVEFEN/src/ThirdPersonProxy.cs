/// <summary>
/// The player's body seen from outside in third-person scenes: an AI pawn that can be walked to a
/// point and otherwise stands by.
/// </summary>
public class ThirdPersonProxy : AiPawn
{
	protected override void SetDefaultState()
	{
		SetState(AiPawn.CruiseState, CruiseProcess(), null);
	}
}
