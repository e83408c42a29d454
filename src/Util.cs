/*
 * Wraps Application.Quit so callers can end the application through Util.Exit.
 */
#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>Small helpers.</summary>
	public class Util
	{
		#region FUNCTION
		public static void Exit()
		{
			Application.Quit();
		}
		#endregion // FUNCTION
	}
} // end namespace
