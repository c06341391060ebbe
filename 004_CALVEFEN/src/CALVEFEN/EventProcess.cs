namespace CALVEFEN
{
	public class EventProcess
	{
		/// <summary>
		/// The newbie guide's checkpoint stages, in the order they are reached.
		/// </summary>
		public enum STAGE_TYPE
		{
			STAGE_ONE,
			STAGE_TWO,
			STAGE_THREE,
			STAGE_FOUR
		}
	}
}
