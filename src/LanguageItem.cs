/*
 * One selectable language row. Set stores the index and callback, shows the name of the language
 * at that index and the selection mark, and Click hands the index back to the callback; the owner
 * moves the mark through IsSelect.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>One entry of the language list.</summary>
	public class LanguageItem : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private Text mText;
		[SerializeField] private GameObject mObjSelect;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		private int mIdx;
		private Action<int> mOnClick;

		public bool IsSelect
		{
			set { mObjSelect.SetActive(value); }
		}
		#endregion // PROPERTY

		#region FUNCTION
		public void Set(bool _select, int _idx, Action<int> _onClick)
		{
			mIdx = _idx;
			mOnClick = _onClick;
			mText.text = TextData.GetSystemLanguage(_idx).ToString();
			IsSelect = _select;
		}

		public void Click()
		{
			mOnClick(mIdx);
		}
		#endregion // FUNCTION
	}
} // end namespace
