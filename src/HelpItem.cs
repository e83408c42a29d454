#region USING

using UnityEngine;
using UnityEngine.UI;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>One row of the help page: an icon and its text.</summary>
	public class HelpItem : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private Text mText;
		[SerializeField] private RectTransform mIconSlot;
		#endregion // SERIALIZEFIELD

		#region FUNCTION
		/// <summary>Returns the row's height, that of its text.</summary>
		public float Set(RectTransform _icon, string _text)
		{
			_icon.SetParent(mIconSlot, false);
			_icon.localPosition = Vector3.zero;
			mText.text = _text;
			return mText.preferredHeight;
		}
		#endregion // FUNCTION
	}
} // end namespace
