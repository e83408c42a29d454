/*
 * Runs a three-step popup that fetches rewards through GameBoost and shows them one at a time.
 * Show resets to step 0. ClickOK on step 0 starts WaitForResult, which copies GameBoost.REWARD_CNT
 * into the mRewards queue and calls CheckShowReward; if the fetch errors or returns nothing, it
 * moves to step 1 instead. Each later ClickOK shows the next queued reward at step 2 until the
 * queue is empty, and then closes. Back on any step past 0 acts the same as ClickOK.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using Magic;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupCSCenter : Popup
	{
        #region STRUCT
        /// <summary>
        /// One pending reward: the type key exactly as it arrives from GameBoost.REWARD_CNT, and
        /// its count.
        /// </summary>
        public struct CSReward
        {
            public string type;
            public int cnt;

            public CSReward(string _type, int _cnt)
            {
                this.type = _type;
                this.cnt = _cnt;
            }
        }
        #endregion // STRUCT

        #region SERIALIZE_FIELD
        [SerializeField] private Sprite mIconGold;
        [SerializeField] private Sprite[] mIconItems;
        /// <summary>
        /// One panel per step, indexed by mStep: 0 is the opening panel, 1 is shown when the fetch
        /// fails or is empty, and 2 is the reward panel set by CheckShowReward.
        /// </summary>
        [SerializeField] private GameObject[] mInfos;
        [SerializeField] private Image mImgReward;
        [SerializeField] private Text mTextRewardNum;
        #endregion // SERIALIZE_FIELD

        #region PROPERTY
        /// <summary>
        /// Index into mInfos of the visible panel; ClickBack and ClickOK branch on whether it is 0.
        /// </summary>
        private int mStep = 0;
        /// <summary>
        /// Queue of rewards still to show; it is created lazily in WaitForResult, and its head is
        /// displayed and removed by CheckShowReward.
        /// </summary>
        private List<CSReward> mRewards = null;
        #endregion // PROPERTY

        #region VIRTUAL_FUNCTION
        private void OnDestroy()
        {
            if (mRewards != null)
            {
                mRewards.Clear();
            }
            mRewards = null;
        }

        public override void Show(RectTransform _parent)
        {
            base.Show(_parent);

            SetStep(0);
        }
        #endregion // VIRTUAL_FUNCTION

        #region FUNCTION
        private void SetStep(int _step)
        {
            mStep = _step;

            // Activates the chosen panel and hides every other one; a step outside mInfos throws
            // here before any panel changes.
            mInfos[_step].SetActive(true);
            for (int i = 0; i < mInfos.Length; ++i)
            {
                if (i != _step)
                {
                    mInfos[i].SetActive(false);
                }
            }
        }
        #endregion // FUNCTION

        #region EVENT_FUNCTION
        public override void ClickBack()
        {            
            if (mStep == 0)
            {
                base.ClickBack();
            }
            else
            {
                ClickOK();
            }
        }

        public void ClickOK()
        {
            if (mStep == 0)
            {
                StartCoroutine(WaitForResult());
            }
            else
            {
                // Past step 0, any rewards left replace the one shown instead of closing the
                // popup.
                if(mRewards != null && mRewards.Count > 0)
                {
                    CheckShowReward();
                }
                else
                {
                    base.ClickBack();
                }
            }
        }

        private IEnumerator WaitForResult()
        {
            // The indicator stays up across the yielded fetch and is hidden only after the result
            // is handled.
            Menu.ShowActivityIndicator(PARENT);
            yield return StartCoroutine(GameBoost.Instance.GetCS());

            if (GameBoost.IsError == false && GameBoost.REWARD_CNT.Count > 0)
            {
                if (mRewards == null)
                {
                    mRewards = new List<CSReward>();
                }
                // Cleared so that rewards from an earlier fetch are not shown again.
                mRewards.Clear();

                foreach (string type in GameBoost.REWARD_CNT.Keys)
                {
                    mRewards.Add(new CSReward(type, GameBoost.REWARD_CNT[type]));
                }

                CheckShowReward();
            }
            else
            {
                SetStep(1);
            }

            Menu.HideActivityIndicator();

            yield break;
        }

        private void CheckShowReward()
        {
            if (mRewards.Count > 0)
            {
                string type = mRewards[0].type;
                int nCnt = mRewards[0].cnt;
                // An unknown type keeps whatever sprite was shown before; only the count text
                // changes.
                if (type.Equals("gold"))
                {
                    mImgReward.sprite = mIconGold;
                }
                else if (type.Equals("item1"))
                {
                    mImgReward.sprite = mIconItems[0];
                }
                else if (type.Equals("item2"))
                {
                    mImgReward.sprite = mIconItems[1];
                }
                else if (type.Equals("item3"))
                {
                    mImgReward.sprite = mIconItems[2];
                }

                // Format #,#0 groups thousands, so 12345 shows as 12,345 and 0 shows as 0.
                mTextRewardNum.text = nCnt.ToString("#,#0");

                SetStep(2);

                // Removed after display, so the next ClickOK shows the following entry; once Count
                // reaches 0, ClickOK closes the popup.
                mRewards.RemoveAt(0);
            }
        }
        #endregion // EVENT_FUNCTION
    }
} // end namespace
