namespace SOLVITIX
{
	/// <summary>Kinds of daily gift; values start at 1.</summary>
	public class DailyGift
	{
		public enum eType { GOLD = 1, ITEM1, ITEM2, ITEM3 }
	}
} // end namespace
