/*
 * Looks up balance numbers by type. The first GetValue loads the whole Balance table into a
 * dictionary, where a later row with the same TYPE overwrites an earlier one; every later call
 * only reads that dictionary, and a type with no row throws KeyNotFoundException.
 */
#region USING

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Game balance values by type.</summary>
	public class Balance
	{
		#region CLASS
		public enum eType
		{
			CONTINUE_NEED_GOLD,
			CONTINUE_NEED_GOLD1,
			CONTINUE_NEED_GOLD2,
			CONTINUE_NEED_GOLD3,
			CONTINUE_NEED_GOLD4,
			CONTINUE_TURN_QTY,
		}

		public class Book
		{
			public eType TYPE;
			public float VALUE;
		}
		#endregion // CLASS

		#region PROPERTY
		private static Dictionary<eType, float> mValues = null;
		#endregion // PROPERTY

		#region FUNCTION
		public static float GetValue(eType _type)
		{
			if (mValues == null)
			{
				mValues = new Dictionary<eType, float>();
				foreach (Book book in Table.Load<Book>("Balance"))
				{
					mValues[book.TYPE] = book.VALUE;
				}
			}
			return mValues[_type];
		}
		#endregion // FUNCTION
	}
} // end namespace
