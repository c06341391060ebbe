/// <summary>
/// The forced guide's steps in play order; the profile and the server keep the step number.
/// GuideComm maps some steps to other slots of its guide list.
/// </summary>
public enum GUIDE_FORCE_STEP
{
	NONE,
	DOCK1_OUT,
	DOCK2_OUT,
	UPGRADE_TURRENT,
	DOCK3_OUT,
	DOCK4_OUT,
	BUY_WEAPON,
	UPGRADE_WEAPON_BEGIN,
	UPGRADE_WEAPON,
	End
}
