#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>State shared by the scene: the stage being played and the player's character.</summary>
	public class GlobalData
	{
		#region PROPERTY
		public static int nCurrentLevel = Stage.GetCurrStage();
		public static GameObject objPlayerCharactor;
		#endregion // PROPERTY
	}
} // end namespace
