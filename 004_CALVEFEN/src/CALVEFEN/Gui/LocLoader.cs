namespace CALVEFEN.Gui
{
	/// <summary>
	/// A button's text given by a localization key.
	/// </summary>
	public class LocLoader
	{
		private Localization m_loc;
		private string m_key;

		public LocLoader(Localization loc, string key)
		{
			m_loc = loc;
			m_key = key;
		}

		public string Text
		{
			get { return m_loc[m_key]; }
		}
	}
}
