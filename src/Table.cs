#region USING

using UnityEngine;

using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Reads a CSV table from Resources/Data: a header row of field names, "quoted" cells may hold commas.</summary>
	public class Table
	{
		#region FUNCTION
		public static List<string[]> LoadRows(string _name)
		{
			List<string[]> rows = new List<string[]>();
			foreach (string line in Resources.Load<TextAsset>("Data/" + _name).text.Split('\n'))
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}

				List<string> cells = new List<string>();
				StringBuilder cell = new StringBuilder();
				bool quoted = false;
				foreach (char c in line.TrimEnd('\r'))
				{
					if (c == '"')
					{
						quoted = !quoted;
					}
					else if (c == ',' && !quoted)
					{
						cells.Add(cell.ToString());
						cell.Clear();
					}
					else
					{
						cell.Append(c);
					}
				}
				cells.Add(cell.ToString());
				rows.Add(cells.ToArray());
			}
			return rows;
		}

		/// <summary>
		/// One T per data row, each column put in the public field of its header's name; an empty
		/// cell leaves the field at its default.
		/// </summary>
		public static List<T> Load<T>(string _name) where T : new()
		{
			List<string[]> rows = LoadRows(_name);
			List<T> books = new List<T>();
			for (int i = 1; i < rows.Count; ++i)
			{
				T book = new T();
				for (int j = 0; j < rows[i].Length && j < rows[0].Length; ++j)
				{
					FieldInfo field = typeof(T).GetField(rows[0][j]);
					if (rows[i][j].Length > 0)
					{
						field.SetValue(book, field.FieldType.IsEnum
							? System.Enum.Parse(field.FieldType, rows[i][j])
							: System.Convert.ChangeType(rows[i][j], field.FieldType, CultureInfo.InvariantCulture));
					}
				}
				books.Add(book);
			}
			return books;
		}
		#endregion // FUNCTION
	}
} // end namespace
