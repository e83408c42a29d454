/*
 * Shows the stage clear result and does its bookkeeping right away in Show: it saves a new best
 * score, pays the first-clear gold reward, updates the star-count achievement, and reports to the
 * leaderboard and achievements. Show then starts ShowRoutine, which slides the panel up, reveals
 * the stars and starts the fireworks. Update rotates the light and bobs the shark once ShowRoutine
 * sets nSharkWave. Menu, Retry and Next each choose the callback that runs on close and clear
 * bParticleOn to end the fireworks loops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SOLVITIX
{
	public class PopupStageClear : Popup
	{
		[SerializeField]	private Transform		mEffLight;
		[SerializeField]	private Animator		mAnimShark;
		[SerializeField]	private GameObject		mObjShark;
		[SerializeField]	private GameObject[]	mFailStars;
		[SerializeField]	private GameObject[]	mSuccessStars;
		[SerializeField]	private Text			mTextScore;
		[SerializeField]	private GameObject		mGoldGroup;
		[SerializeField]	private Text			mTextGold;
		private System.Action	mOnMenu		=null;
		private System.Action	mOnRetry	=null;
		private System.Action	mOnNext		=null;

		/// <summary>
		/// While true, ShowParticle1 and ShowParticle2 keep spawning fireworks.
		/// </summary>
		private bool bParticleOn;
		/// <summary>
		/// Set by SkipTouch. A tap snaps the panel into place and shows all stars at once.
		/// </summary>
		private bool bSkipTouch;
		/// <summary>
		/// 0 keeps the shark still, 1 moves it up and 2 moves it down.
		/// </summary>
		private int nSharkWave;
		private int	mStage;

		public void Show(RectTransform _parent, int _stage, int _score, System.Action _onMenu, System.Action _onRetry, System.Action _onNext)
		{
			base.Show(_parent);

			// Stored before the clamp below, so ClickNext compares the stage exactly as it was
			// passed in.
			mStage				=_stage;

			User.UseFreeContinueCnt = 0;

			mOnMenu				=_onMenu;
			mOnRetry			=_onRetry;
			mOnNext				=_onNext;

			// Clamps the stage to 1..Stage.MAX_CNT for the score, book and star lookups.
			if (_stage < 1)
				_stage			=1;
			else if (_stage > Stage.MAX_CNT)
				_stage			=Stage.MAX_CNT;

			int	prev_score		=Stage.GetScore(_stage);

			mTextScore.text		=_score.ToString("#,#0");
            if (_score > prev_score)
            {
                Stage.SetScore(_stage, _score);
                Stage.Save();
            }
            // Gold is paid only when there was no earlier score. On a first clear with a book
            // REWARD of 100, the label shows x100 and 100 gold is added; a replay shows x0.
            if (_score > 0)
            {
                if (prev_score > 0)
                {
                    int rew = 0;
                    mTextGold.text = string.Format("x{0}", rew.ToString());
                }
                else
                {
                    mGoldGroup.SetActive(true);
                    int rew = Stage.GetBook(_stage).REWARD;
                    mTextGold.text = string.Format("x{0}", rew.ToString());
				
					User.GOLD		+=rew;
					User.Save();
				}
			}
		   else
				mGoldGroup.SetActive(false);

			mAnimShark.Play("cha_shark_clear01");

            Flurry.SendEvent("STAGE_SUCCESS", "stage", _stage.ToString());

            //현재 스테이지 별갯수 도전과제 달성 
            int nCurStageNum = Stage.GetCurrStage();
            // Sums stars for stage 1 up to the stage before Stage.GetCurrStage(); with current
            // stage 4 it adds stages 1, 2 and 3.
            int nTotalStar = 0;
            for( int i =1 ; i< nCurStageNum ; i++ )
            {
                nTotalStar += Stage.GetStar(i);
            }
            // The achievement is saved only when SetProgress reports a change.
            if(Achievement.SetProgress(Achievement.eAcvType.REACH_STAR_CNT, nTotalStar) == true)
            {
                Achievement.Save();
            }



            User.ReportLeaderboard();

            User.ReportAchievements();

            
			// The review prompt opens once at the last stage unless a review was already given.
			if (_stage == Stage.MAX_CNT && !User.SAVE_DATA.is_review)
				Popup.Make<PopupReview>("PopupReview").Show(PARENT);

            StartCoroutine(ShowRoutine(_stage, _score));
        }

        void Update()
        {
            // Turns the light one degree per frame, so its speed follows the frame rate.
            mEffLight.Rotate(Vector3.back, 1f);

            // At 100 units per second the shark takes 0.6 seconds to travel between 30 and 90,
            // then reverses.
            if (nSharkWave == 1)
            {
                float fPosY = mObjShark.transform.localPosition.y;

                fPosY += Time.deltaTime * 100f;

                if (fPosY > 90f)
                {
                    fPosY = 90f;
                    nSharkWave = 2;
                }

                mObjShark.transform.localPosition = new Vector3(mObjShark.transform.localPosition.x, fPosY, mObjShark.transform.localPosition.z);
            }
            else if (nSharkWave == 2)
            {
                float fPosY = mObjShark.transform.localPosition.y;

                fPosY -= Time.deltaTime * 100f;

                if (fPosY < 30f)
                {
                    fPosY = 30f;
                    nSharkWave = 1;
                }

                mObjShark.transform.localPosition = new Vector3(mObjShark.transform.localPosition.x, fPosY, mObjShark.transform.localPosition.z);
            }
		}



		/// <summary>
		/// The back action closes the same way as the menu button.
		/// </summary>
		public override void ClickBack()
		{
			ClickMenu();
		}

		public void ClickMenu()
		{
			bParticleOn	=false;

			mOnClose	=mOnMenu;
			base.ClickBack();
		}

		public void ClickRetry()
		{
			bParticleOn	=false;

			mOnClose	=mOnRetry;
			base.ClickBack();
		}

		public void ClickNext()
		{
            if (mStage < Stage.MAX_CNT)
            {
                bParticleOn = false;
                mOnClose = mOnNext;
                base.ClickBack();
            }
            else
            {
                // After the last stage there is no next stage. The popup hides and a coming-soon
                // popup opens with the menu callback as its close action.
                bParticleOn = false;

                Hide();
                Popup.Make<PopupComingSoon>("PopupComingSoon").Show(PARENT, mOnMenu);
                return;
            }
        }



		private IEnumerator ShowRoutine(int _stage, int _score)
		{
			nSharkWave		=0;
			Sound.PlayBgm(Sound.eType.BG_RESULT_SUCCESS, false);

			ResetTouch();
			RectTransform	panel	=GetComponent<RectTransform>();
			// Starts 1280 units below center and rises at 1000 units per second, taking about 1.28
			// seconds, unless a skip tap snaps it to zero.
			panel.localPosition		=new Vector3(0, -1280, 0);

			GameObject	objGamma	=transform.Find("gamma").gameObject;
			objGamma.SetActive(false);

            bParticleOn = true;
            //캐릭터 투명처리
            StartCoroutine(PlayerCharactorFadeout());

			while (panel.localPosition.y < 0)
			{
				panel.localPosition	+=new Vector3(0, Time.deltaTime * 1000, 0);
				if (panel.localPosition.y > 0 || bSkipTouch)
					panel.localPosition	=Vector3.zero;

				yield return null;
			}

			// Clears the skip flag again so a tap during the slide does not also skip the stars.
			ResetTouch();
			nSharkWave		=1;

			//상어가 올라가고 보드등장
			yield return new WaitForSeconds(0.5f);
			
			StartCoroutine(ShowParticle1());
			StartCoroutine(ShowParticle2());
            
			int star	=Stage.GetStarByScore(_stage, _score);
			// Each of the three stars waits up to 0.5 seconds. On a skip tap, all three are set
			// from star and the loop ends.
			for (int i=0; i<3; ++i)
			{
                if (i < star)
                {
                    mFailStars[i].SetActive(false);
                    mSuccessStars[i].SetActive(true);
                    Sound.PlayEff(Sound.eType.FX_PLUS_BUBBLE);
                }
                else
                {
                    mFailStars[i].SetActive(true);
                    mSuccessStars[i].SetActive(false);
                }
                
				float	fDelayTime_	=0f;
				while (fDelayTime_ < 0.5f)
				{
					fDelayTime_	+=Time.deltaTime;
					if (bSkipTouch)
						break;

					yield return null;
				}

				if (bSkipTouch)
				{
					for (int j=0; j<3; ++j)
					{
                        if (j < star)
                        {
                            mFailStars[j].SetActive(false);
                            mSuccessStars[j].SetActive(true);
                            Sound.PlayEff(Sound.eType.FX_PLUS_BUBBLE);
                        }
                        else
                        {
                            mFailStars[j].SetActive(true);
                            mSuccessStars[j].SetActive(false);
                        }
					}
					break;
				}
			}

			yield break;
		}

        private IEnumerator PlayerCharactorFadeout()
        {
            // Needs a "cha_shark" child, and each of its children must have an Image.
            Transform objCharactorParent_ = GlobalData.objPlayerCharactor.transform.Find("cha_shark");

            float fProgress_ = 1.0f;
            float fAlphaPer_ = 0.96f;
            // Each frame multiplies every child's alpha by 0.96. On frame 57 the progress drops
            // below 0.1, so the factor becomes 0 and that pass sets alpha to 0. The object is then
            // deactivated.
            while (fProgress_ > 0.1f)
            {
                fProgress_ *= fAlphaPer_;

                if (fProgress_ < 0.1f)
                    fAlphaPer_ = 0f;


                for (int i = 0; i < objCharactorParent_.childCount; i++)
                {
                    Image img_ = objCharactorParent_.GetChild(i).GetComponent<Image>();
                    img_.color = new Color(img_.color.r, img_.color.g, img_.color.b, img_.color.a * fAlphaPer_);
                }

                yield return null;
            }

            objCharactorParent_.gameObject.SetActive(false);

            yield break;
        }

        private IEnumerator ShowParticle1()
        {
            GameObject objPosition = transform.Find("Panel").Find("Panel").Find("ParticleRange1").gameObject;
            
            while (bParticleOn)
            {
                yield return new WaitForSeconds(Random.Range(1f,2f));

                Sound.PlayEff(Sound.eType.FX_FIRECRACKER);
                // Random.Range(0, 4) with ints picks effect 0 to 3. The position is offset by up
                // to one unit in x and y and by -5 in z from the range object.
                ParticleManager.Instance.ParticleUseResult(Random.Range(0, 4), objPosition.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), -5));

            }
        }

        private IEnumerator ShowParticle2()
        {
            GameObject objPosition = transform.Find("Panel").Find("Panel").Find("ParticleRange2").gameObject;

            while (bParticleOn)
            {
                yield return new WaitForSeconds(Random.Range(1f, 2f));

                Sound.PlayEff(Sound.eType.FX_FIRECRACKER);
                ParticleManager.Instance.ParticleUseResult(Random.Range(0, 4), objPosition.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), -5));

            }
        }

		public void SkipTouch()
		{
			bSkipTouch	=true;
		}

		private void ResetTouch()
		{
			bSkipTouch	=false;
		}
	}
}
