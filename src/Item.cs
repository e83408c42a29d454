/*
 * Item rows are read from the Item table once, on the first GetBook, and are looked up by ID;
 * names and descriptions go through the row's text ids. Counts live in the save, indexed by the
 * enum value minus one because eItem starts at 1: ITEM3 uses item_cnt[2].
 */
#region USING

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>In-game items: their texts and shop product, and the counts held in the save.</summary>
	public class Item
	{
		#region CLASS
		public enum eItem { ITEM1 = 1, ITEM2, ITEM3 }

		public class Book
		{
			public int ID;
			public int NAME_ID;
			public int DESC_ID;
			public int IAP_ID;
		}
		#endregion // CLASS

		#region PROPERTY
		private static List<Book> mBooks = null;
		#endregion // PROPERTY

		#region FUNCTION
		public static Book GetBook(eItem _item)
		{
			if (mBooks == null)
			{
				mBooks = Table.Load<Book>("Item");
			}
			return mBooks.Find((_b) => _b.ID == (int)_item);
		}

		public static string GetName(eItem _item)
		{
			return TextData.GetText(GetBook(_item).NAME_ID);
		}

		public static string GetDescription(eItem _item)
		{
			return TextData.GetText(GetBook(_item).DESC_ID);
		}

		public static int GetCnt(eItem _item)
		{
			return User.SAVE_DATA.item_cnt[(int)_item - 1];
		}

		public static void AddCnt(eItem _item, int _cnt)
		{
			// AddCnt does not call Save; callers such as UseItem call Item.Save afterwards.
			User.SAVE_DATA.item_cnt[(int)_item - 1] += _cnt;
		}

		public static void Save()
		{
			User.Save();
		}
		#endregion // FUNCTION
	}
} // end namespace
