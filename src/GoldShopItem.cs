/*
 * Shows one gold pack and reports its id back when clicked. Set stores the id and the callback and
 * fills the labels, and Click passes the stored id to that callback, so Set must run before Click.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>One row of the gold shop.</summary>
	public class GoldShopItem : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private Text mTextQty;
		[SerializeField] private Text mTextBonus;
		[SerializeField] private Image mImgTag;
		[SerializeField] private GameObject mObjFree;
		[SerializeField] private GameObject mObjPaid;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		private int mID;
		private Action<int> mOnClick;
		#endregion // PROPERTY

		#region FUNCTION
		public void Set(int _id, Sprite _tag, int _qty, int _bonus, bool _free, Action<int> _onClick)
		{
			mID = _id;
			mOnClick = _onClick;

			// Group separators come from the current culture, and zero shows as 0: under en-US,
			// 12500 gives 12,500.
			mTextQty.text = _qty.ToString("#,#0");
			// A bonus of zero or less leaves the label empty.
			mTextBonus.text = _bonus > 0 ? "+" + _bonus.ToString("#,#0") : "";
			mImgTag.sprite = _tag;
			// A null tag hides the tag image.
			mImgTag.gameObject.SetActive(_tag != null);
			mObjFree.SetActive(_free);
			mObjPaid.SetActive(!_free);
		}

		public void Click()
		{
			mOnClick(mID);
		}
		#endregion // FUNCTION
	}
} // end namespace
