namespace CALVEFEN
{
	/// <summary>
	/// A held card; its Count is the seconds it still runs.
	/// </summary>
	public class CardItem : ItemBase
	{
		public CardItem(CardItemType type, int count)
			: base(type, count)
		{
		}

		public CardItemType.CardCategory Category
		{
			get { return ((CardItemType)m_type).Category; }
		}

		public int Duration
		{
			get { return ((CardItemType)m_type).Duration; }
		}

		/// <summary>
		/// True while the card still runs; a run-out card can be bought again.
		/// </summary>
		public bool Available()
		{
			return Count > 0;
		}
	}
}
