/*
 * Shows one daily gift as an icon with an xN count, then closes through the base popup.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;

#endregion // USING

namespace SOLVITIX
{    
	public class PopupDailyBonus : Popup
	{
        #region SERIALIZEFIELD
        [SerializeField] private Sprite[] mIcons;
        [SerializeField] private Image mImgIcon;
        [SerializeField] private Text mTextCnt;
        #endregion // SERIALIZEFIELD

        #region FUNCTION
        public void Show(RectTransform _parent, DailyGift.eType _gift_type, int _cnt, Action _onClose)
        {
            base.Show(_parent, _onClose);

            // Gift types start at 1, so type 1 maps to mIcons[0].
            mImgIcon.sprite = mIcons[(int)_gift_type - 1];

            mTextCnt.text = string.Format("x{0}", _cnt);
        }
        #endregion // FUNCTION
	}
} // end namespace
