#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>Only the menu's loading-indicator calls the popups use.</summary>
	public class Menu
	{
		#region FUNCTION
		public static void ShowActivityIndicator(RectTransform _parent)
		{
			PopupIndicator.Instance.Show(_parent);
		}

		public static void HideActivityIndicator()
		{
			PopupIndicator.Instance.Hide();
		}
		#endregion // FUNCTION
	}
} // end namespace
