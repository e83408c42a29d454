/*
 * Writes the player's gold into the serialized Text label, once on Awake and again each time
 * Refresh is called.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>Shows the player's gold.</summary>
	public class GoldDisplayer : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private Text mText;
		#endregion // SERIALIZEFIELD

		#region FUNCTION
		private void Awake()
		{
			Refresh();
		}

		public void Refresh()
		{
			// 12345 shows as 12,345 and zero shows as 0.
			mText.text = User.GOLD.ToString("#,#0");
		}
		#endregion // FUNCTION
	}
} // end namespace
