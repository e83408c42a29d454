#region USING

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Stage table (star scores, first-clear gold) and the best score of each stage.</summary>
	public class Stage
	{
		#region CLASS
		public class Book
		{
			public int ID;
			public int SCORE1;
			public int SCORE2;
			public int SCORE3;
			public int REWARD;
		}
		#endregion // CLASS

		#region PROPERTY
		public const int MAX_CNT = 85;
		private static List<Book> mBooks = null;
		#endregion // PROPERTY

		#region FUNCTION
		public static Book GetBook(int _stage)
		{
			if (mBooks == null)
			{
				mBooks = Table.Load<Book>("Stage");
			}
			return mBooks[_stage - 1];
		}

		public static int GetScore(int _stage)
		{
			return User.SAVE_DATA.score[_stage - 1];
		}

		public static void SetScore(int _stage, int _score)
		{
			User.SAVE_DATA.score[_stage - 1] = _score;
		}

		public static void Save()
		{
			User.Save();
		}

		public static int GetStarByScore(int _stage, int _score)
		{
			Book book = GetBook(_stage);
			if (_score >= book.SCORE3)
			{
				return 3;
			}
			if (_score >= book.SCORE2)
			{
				return 2;
			}
			return _score >= book.SCORE1 ? 1 : 0;
		}

		public static int GetStar(int _stage)
		{
			return GetStarByScore(_stage, GetScore(_stage));
		}

		/// <summary>The first stage without a score, or the last stage when all are cleared.</summary>
		public static int GetCurrStage()
		{
			for (int i = 1; i < MAX_CNT; ++i)
			{
				if (GetScore(i) <= 0)
				{
					return i;
				}
			}
			return MAX_CNT;
		}
		#endregion // FUNCTION
	}
} // end namespace
