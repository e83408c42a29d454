/*
 * Looks up a skill's row, including its gold cost, in the Skill table, which is read on the first
 * lookup and cached.
 */
#region USING

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Skills and the gold that charges each.</summary>
	public class Skill
	{
		#region CLASS
		public class Book
		{
			public int ID;
			public int NEED_GOLD;
		}
		#endregion // CLASS

		#region PROPERTY
		private static List<Book> mBooks = null;
		#endregion // PROPERTY

		#region FUNCTION
		public static Book GetBook(int _id)
		{
			if (mBooks == null)
			{
				mBooks = Table.Load<Book>("Skill");
			}
			// Null when no row has that id.
			return mBooks.Find((_b) => _b.ID == _id);
		}
		#endregion // FUNCTION
	}
} // end namespace
