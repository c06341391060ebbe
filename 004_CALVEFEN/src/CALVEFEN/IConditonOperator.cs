namespace CALVEFEN
{
	/// <summary>
	/// A step that can be applied forward and undone backward.
	/// </summary>
	public abstract class IConditonOperator
	{
		public abstract void Advance();

		public abstract void Retrogress();
	}
}
