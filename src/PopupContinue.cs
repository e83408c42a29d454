/*
 * Offers to continue a failed stage, either for gold or for a watched video ad. Show stores the
 * cost and the continue action, and locks the free button while User.UseFreeContinueCnt is above
 * 0. Both paths set mOnClose to mOnContinue before closing, so the close path runs the continue
 * action in place of the close callback given to Show.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;

#endregion // USING

namespace SOLVITIX
{    
	public class PopupContinue : Popup
	{
        #region SERIALIZEFIELD
        [SerializeField] private GoldDisplayer mGoldDisplayer;
        [SerializeField] private Text mTextAddCnt;
        [SerializeField] private Text mTextCost;
        [SerializeField] private Button mFreeButton;
        [SerializeField] private GameObject mFreeLock;
        #endregion // SERIALIZEFIELD

        #region PROPERTY
        private int mNeedGold = 0;
        private Action mOnContinue;
        #endregion // PROPERTY

        #region VIRTUAL_FUNCTION
        public void Show(RectTransform _parent, int _addCnt, int _cost, Action _onContinue, Action _onClose)
        {
            base.Show(_parent, _onClose);

            mOnContinue = _onContinue;

            mTextAddCnt.text = string.Format("x{0}", _addCnt.ToString());
            mTextCost.text = _cost.ToString("#,#0");

            // Kept for ClickContinue, which compares it with User.GOLD and subtracts it.
            mNeedGold = _cost;

            if (User.UseFreeContinueCnt > 0)
            {
                mFreeButton.enabled = false;
                mFreeLock.SetActive(true);
            }
            else
            {
                mFreeButton.enabled = true;
                mFreeLock.SetActive(false);
            }
        }

        #endregion // VIRTUAL_FUNCTION

        #region EVENT_FUNCTION
        public void ClickContinue()
        {
            // With too little gold, the gold shop opens instead; its refresh callback updates this
            // popup's gold display, and the player must press continue again.
            if (User.GOLD < mNeedGold)
            {
                PopupGoldShop popup = Make<PopupGoldShop>("PopupGoldShop");
                popup.Show(PARENT, () =>
                {
                    mGoldDisplayer.Refresh();
                }
                , null);

                return;
            }

            // Gold is spent and saved before AddContinueCount, so the next game-over prices its
            // continue at the next Balance tier in PopupGameOver.
            User.GOLD -= mNeedGold;
            User.Save();

            PopupGameOver.AddContinueCount();
            Flurry.SendEvent("STAGE_CONTINUE_GOLD", "stage", GlobalData.nCurrentLevel.ToString());

            // Replacing mOnClose makes the base close run the continue action rather than the
            // close callback passed to Show.
            mOnClose = mOnContinue;
            this.ClickBack();
        }

        public void ClickFree()
        {
            // Guards against a second free continue while the count is above 0, even if the button
            // is triggered.
            if (User.UseFreeContinueCnt > 0)
            {
                return;
            }

            User.ShowVideoAds(PARENT, (_b) =>
            {
                if (_b)
                {
                    // Incremented only after a completed ad; a skipped or failed ad leaves the
                    // popup open.
                    ++User.UseFreeContinueCnt;
                    Flurry.SendEvent("STAGE_CONTINUE_FREE", "stage", GlobalData.nCurrentLevel.ToString());
                    mOnClose = mOnContinue;
                    this.ClickBack();
                }
            });
        }
        #endregion // EVENT_FUNCTION
	}
} // end namespace
