/*
 * Reads the IAP table once and looks products up by their IAP_ID, and GetPID hands a product's
 * store id to callers.
 */
#region USING

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>In-app products: gold packs (one free, after an ad) and one pack per item.</summary>
	public class IAP
	{
		#region CLASS
		public class Book
		{
			public int IAP_ID;
			public string PID;
			public string IAP_ITEM_TYPE;
			public int ORDER;
			public string TAG_ICON;
			public int IAP_QTY;
			public int BONUS;
			public float IAP_PRICE;
		}
		#endregion // CLASS

		#region PROPERTY
		public const int ADD_FREE_GOLD_CNT = 100;
		private static List<Book> mBooks = null;
		#endregion // PROPERTY

		#region FUNCTION
		public static List<Book> GetBooks()
		{
			if (mBooks == null)
			{
				// Later calls reuse this list.
				mBooks = Table.Load<Book>("IAP");
			}
			return mBooks;
		}

		public static Book GetBook(int _id)
		{
			// Null when no row has that id.
			return GetBooks().Find((_b) => _b.IAP_ID == _id);
		}

		public static string GetPID(Book _book)
		{
			return _book.PID;
		}
		#endregion // FUNCTION
	}
} // end namespace
