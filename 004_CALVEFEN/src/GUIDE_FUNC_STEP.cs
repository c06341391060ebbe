/// <summary>
/// The function guide's steps; each value is the step's index in GuideComm's guide list and its
/// bit in the profile's guide data. The item-selection steps run in this order.
/// </summary>
public enum GUIDE_FUNC_STEP
{
	DOCK1_BATTLE_IN,
	DOCK2_BATTLE_IN,
	DOCK3_BATTLE_IN,
	DOCK4_BATTLE_IN,
	DOCK5_BATTLE_IN,
	DOCK6_BATTLE_IN,
	DOCK1_CLICK_IN_SEL_LASER,
	DOCK2_CLICK_IN_SEL_DUN,
	DOCK3_CLICK_IN_SEL_GUN,
	DOCK4_CLICK_IN_SEL_YUAN,
	DOCK1_CLICK_IN_USE_LASER
}
