namespace SOLVITIX
{
	/// <summary>Achievement progress, kept in the save.</summary>
	public class Achievement
	{
		#region CLASS
		public enum eAcvType { REACH_STAR_CNT }
		#endregion // CLASS

		#region FUNCTION
		/// <summary>True when _value raised the stored progress.</summary>
		public static bool SetProgress(eAcvType _type, int _value)
		{
			if (_value <= GetProgress(_type))
			{
				return false;
			}
			User.SAVE_DATA.achievement[(int)_type] = _value;
			return true;
		}

		public static int GetProgress(eAcvType _type)
		{
			return User.SAVE_DATA.achievement[(int)_type];
		}

		public static void Save()
		{
			User.Save();
		}
		#endregion // FUNCTION
	}
} // end namespace
