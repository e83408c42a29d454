/*
 * Handles a stage failure. Show first opens PopupContinue with a gold price chosen by how many
 * continues have already been used, and keeps itself hidden. Accepting closes this popup with the
 * continue callback. Declining resets the free-continue count, reveals this popup and runs
 * ShowRoutine, which slides the popup up from below, starts the boss animation and reveals the
 * earned stars one by one. SkipTouch cuts the slide short and fills all stars at once. Menu, back
 * and retry close through the base popup with the matching callback.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using Magic;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupGameOver : Popup
	{
		#region SERIALIZEFIELD
		[SerializeField] private GameObject[] mFailStars;
		[SerializeField] private GameObject[] mSuccessStars;
		[SerializeField] private Text mTextScore;
        [SerializeField] private GameObject mChaBoss;
        [SerializeField] private GameObject mBossObject;
        #endregion // SERIALIZEFIELD

        #region PROPERTY
        /// <summary>
        /// Callbacks that ClickMenu and ClickRetry hand to the base close path through mOnClose.
        /// </summary>
        private Action mOnMenu = null;
        private Action mOnRetry = null;
        /// <summary>
        /// Set by SkipTouch; it snaps the slide to its end and ends the star delays.
        /// </summary>
        private bool bSkipTouch = false;
        /// <summary>
        /// Static, so the count is shared across popups; it changes only through ResetContinueCount
        /// and AddContinueCount, and PopupContinue calls AddContinueCount after a gold continue.
        /// </summary>
        private static int s_nContinueCount = 0;
        #endregion // PROPERTY

        #region FUNCTION
        public void Show(RectTransform _parent, int _stage, int _score, Action _onMenu, Action _onRetry, Action _onContinue)
        {
            base.Show(_parent);

            mOnMenu = _onMenu;
            mOnRetry = _onRetry;

            // Clamps the stage to the range 1..Stage.MAX_CNT before it is logged and used for the
            // star lookup; for example, 0 becomes 1.
            if (_stage < 1)
                _stage = 1;
            else if (_stage > Stage.MAX_CNT)
                _stage = Stage.MAX_CNT;

            mTextScore.text = _score.ToString("#,#0");
            
            // Stays hidden while PopupContinue is up; the decline callback makes it visible.
            gameObject.SetActive(false);

            Flurry.SendEvent("STAGE_FAIL", "stage", _stage.ToString());

            // Price tiers: 0 continues uses CONTINUE_NEED_GOLD, 1 to 3 use the matching numbered
            // key, and 4 or more all use CONTINUE_NEED_GOLD4.
            int nAmountGold = (int)Balance.GetValue(Balance.eType.CONTINUE_NEED_GOLD);
            if (GetContinueCount() == 1)
            {
                nAmountGold = (int)Balance.GetValue(Balance.eType.CONTINUE_NEED_GOLD1);
            }
            else if (GetContinueCount() == 2)
            {
                nAmountGold = (int)Balance.GetValue(Balance.eType.CONTINUE_NEED_GOLD2);
            }
            else if (GetContinueCount() == 3)
            {
                nAmountGold = (int)Balance.GetValue(Balance.eType.CONTINUE_NEED_GOLD3);
            }
            else if (GetContinueCount() >= 4)
            {
                nAmountGold = (int)Balance.GetValue(Balance.eType.CONTINUE_NEED_GOLD4);
            }

            PopupContinue popupContinue = Make<PopupContinue>("PopupContinue");

            popupContinue.Show(PARENT, (int)Balance.GetValue(Balance.eType.CONTINUE_TURN_QTY), nAmountGold, () =>
            {
                // Calls base.ClickBack directly, skipping this class's ClickBack, which would
                // overwrite mOnClose with mOnMenu.
                mOnClose = _onContinue;
                base.ClickBack();
            },
            () => 
            {
                // Declining clears the free-continue use, so the next PopupContinue enables its
                // free button again.
                User.UseFreeContinueCnt = 0;
                this.gameObject.SetActive(true);
                // Placed 1280 units below before the slide starts, matching ShowRoutine's own
                // start position.
                GetComponent<RectTransform>().localPosition = new Vector3(0f, -1280f, 0f);
                StartCoroutine(ShowRoutine(_stage, _score));
            });

        }

        public override void ClickBack()
        {
            // Back acts the same as the menu button.
            this.ClickMenu();
        }
		
        public void ClickMenu()
		{
			mOnClose = mOnMenu;
			base.ClickBack();
		}

		public void ClickRetry()
		{
			mOnClose = mOnRetry;
			base.ClickBack();
		}

		private IEnumerator ShowRoutine(int _stage, int _score)
		{
            Sound.PlayBgm(Sound.eType.BG_RESULT_FAILED, false);

            RectTransform rect = GetComponent<RectTransform>();            
            rect.localPosition = new Vector3(0f, -1280f, 0f);            

            GameObject objGamma = transform.Find("gamma").gameObject;
            objGamma.SetActive(false);

            // Moves up 1000 units per second, so the 1280-unit slide takes about 1.28 seconds;
            // overshooting or a skip snaps the popup to zero, which ends the loop.
            while (rect.localPosition.y < 0f)
            {                
                rect.localPosition = new Vector3(0f, rect.localPosition.y + Time.deltaTime * 1000f, 0f);                
                if (rect.localPosition.y > 0f || bSkipTouch == true)
                {
                    rect.localPosition = Vector3.zero;
                }

                yield return null;
            }
            
            // The boss moves in its own coroutine, so the star reveal below runs alongside it.
            StartCoroutine(MoveBoss());

            yield return new WaitForSeconds(0.5f);
            

            // star is the number of filled slots: slots below it show success and the rest show
            // fail, out of three slots.
            int star = Stage.GetStarByScore(_stage, _score);
			for (int i = 0; i < 3; ++i)
			{
				if (i < star)
				{
					mFailStars[i].SetActive(false);
					mSuccessStars[i].SetActive(true);
                    Sound.PlayEff(Sound.eType.FX_OCTOPUS_INK, false);
                }
				else
				{
					mFailStars[i].SetActive(true);
					mSuccessStars[i].SetActive(false);
				}

                float fDelayTime_ = 0f;

                // Waits 0.5 seconds between stars unless a skip arrives.
                while (fDelayTime_ < 0.5f)
                {
                    fDelayTime_ += Time.deltaTime;

                    if(bSkipTouch == true)
                    { 
                        break;
                    }

                    yield return null;

                }

                // On a skip, all three slots are set at once, with the sound replayed for each
                // earned star, and the reveal loop ends.
                if(bSkipTouch == true)
                {

                    for (int k = 0; k < 3; ++k)
                    {
                        if (k < star)
                        {
                            mFailStars[k].SetActive(false);
                            mSuccessStars[k].SetActive(true);
                            Sound.PlayEff(Sound.eType.FX_OCTOPUS_INK, false);
                        }
                        else
                        {
                            mFailStars[k].SetActive(true);
                            mSuccessStars[k].SetActive(false);
                        }
                    }

                    break;
                }
			}
			
			yield break;
        }

        private IEnumerator MoveBoss()
        {
            // Each call makes a new boss copy under mBossObject.
            GameObject objBoss_ = Instantiate(mChaBoss, mBossObject.transform);
            RectTransform objRectTransform_ = objBoss_.GetComponent<RectTransform>();
            objRectTransform_.localPosition = new Vector3(-150f, -400f, 0f);
            objBoss_.GetComponent<Animator>().enabled = true;

            float fArrivePosX_ = -380f;
            float fArrivePosY_ = -630f;
            
            // Moves diagonally at 150 units per second on each axis from (-150, -400); both limits
            // are 230 units away, so the loop ends after about 1.5 seconds.
            while (objRectTransform_.localPosition.x > fArrivePosX_ && objRectTransform_.localPosition.y > fArrivePosY_)
            {
                float fOffset_ = Time.deltaTime * 150f;
                objRectTransform_.localPosition = new Vector3(objRectTransform_.localPosition.x - fOffset_, objRectTransform_.localPosition.y - fOffset_, 0f);
                yield return null;
            }

            yield break;
        }

        public void SkipTouch()
        {
            bSkipTouch = true;   
        }

        private void ResetTouch()
        {
            bSkipTouch = false;
        }

        public static void ResetContinueCount()
        {
            s_nContinueCount = 0;
        }

        public static void AddContinueCount()
        {
            ++s_nContinueCount;
        }

        public static int GetContinueCount()
        {
            return s_nContinueCount;
        }
        #endregion // FUNCTION
	}
} // end namespace
