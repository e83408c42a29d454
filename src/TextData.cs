/*
 * Reads the Text table once into rows keyed by the id in their first column, then picks the header
 * column that matches a language's name. GetText reads that column and falls back to column 1.
 * LANGUAGES maps a language to its position in that list and back.
 */
#region USING

using UnityEngine;

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>The text table (Data/Text: ID and a column per language); an empty cell shows the English.</summary>
	public class TextData
	{
		#region PROPERTY
		/// <summary>The 14 languages in the order PopupLanguage lays them out.</summary>
		private static readonly SystemLanguage[] LANGUAGES = new SystemLanguage[]
		{
			SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese,
			SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional, SystemLanguage.German,
			SystemLanguage.French, SystemLanguage.Spanish, SystemLanguage.Portuguese,
			SystemLanguage.Russian, SystemLanguage.Italian, SystemLanguage.Indonesian,
			SystemLanguage.Thai, SystemLanguage.Vietnamese,
		};

		private static string[] mHeader = null;
		private static Dictionary<int, string[]> mRows = null;
		private static int mColumn = -1;
		#endregion // PROPERTY

		#region FUNCTION
		public static void Load(SystemLanguage _language)
		{
			if (mRows == null)
			{
				List<string[]> rows = Table.LoadRows("Text");
				mHeader = rows[0];
				mRows = new Dictionary<int, string[]>();
				for (int i = 1; i < rows.Count; ++i)
				{
					// A duplicate id keeps the later row.
					mRows[int.Parse(rows[i][0])] = rows[i];
				}
			}
			// Runs on every call, so switching language reuses the cached rows; the match is on
			// the enum's name, such as "Korean", and gives -1 when no header has it.
			mColumn = System.Array.IndexOf(mHeader, _language.ToString());
		}

		public static string GetText(int _id)
		{
			if (mColumn < 0)
			{
				// The first lookup loads with the saved language.
				Load(User.SAVE_DATA.language);
			}

			string[] row;
			if (!mRows.TryGetValue(_id, out row))
			{
				return "";
			}
			// Rows may stop after the last filled language.
			if (mColumn < row.Length && row[mColumn].Length > 0)
			{
				return row[mColumn];
			}
			// Column 1, right after the ID, holds the fallback text.
			return row[1];
		}

		public static int GetIDX(SystemLanguage _language)
		{
			// -1 for a language that is not in LANGUAGES.
			return System.Array.IndexOf(LANGUAGES, _language);
		}

		public static SystemLanguage GetSystemLanguage(int _idx)
		{
			return LANGUAGES[_idx];
		}
		#endregion // FUNCTION
	}
} // end namespace
