/*
 * One entry in the stage select list. Set shows the stage number, filled stars and an enabled or
 * locked button, and Click passes the stored stage number to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
	public class StageItem : MonoBehaviour
	{
		[SerializeField]	private GameObject[]	mButtons;
		[SerializeField]	private Image			mImgDisable;
		[SerializeField]	private Sprite[]		mSpriteStars;
		[SerializeField]	private UIImgNum		mStageNum;
		[SerializeField]	private Image[]			mImgStars;
		private GameObject	mGo			=null;
		private RectTransform	mRectTransform	=null;
		public int				mStage;
		private Action<int>		mOnClick;



		/// <summary>
		/// Uses the cached mGo, so Set must run before this is assigned.
		/// </summary>
		public bool		IsActive
		{
			set	{	mGo.SetActive(value);	}
		}



		void OnDestroy()
		{
			mRectTransform	=null;
			mOnClick		=null;
		}



        public void Set(int _stage, int _star, bool _enable, Action<int> _onClick)
		{
			if (mGo == null)
				mGo	=gameObject;

			if (mRectTransform == null)
				mRectTransform	=GetComponent<RectTransform>();

			mStage		=_stage;
			mOnClick	=_onClick;

			mStageNum.Set(_stage);

			// Sprite 1 is a filled star and sprite 0 an empty one; with _star 2 and three images,
			// the first two are filled.
			for (int i=0; i<mImgStars.Length; ++i)
			{
				if (i < _star)
					mImgStars[i].sprite	=mSpriteStars[1];
				else
					mImgStars[i].sprite	=mSpriteStars[0];
			}

			// mButtons[1] is the active button and mButtons[0] the locked one.
			if (_enable)
			{
				mButtons[0].SetActive(false);
				mButtons[1].SetActive(true);

				mStageNum.COLOR			=Color.white;
			}
			else
			{
				mButtons[0].SetActive(true);
				mButtons[1].SetActive(false);

				mImgDisable.raycastTarget	=false;
				mStageNum.COLOR				=Color.gray;
            }
		}
		public void SetPos(Vector3 _pos)
		{
			if (mRectTransform == null)
				mRectTransform	=GetComponent<RectTransform>();

			mRectTransform.localPosition	=_pos;
		}

		public void Click()
		{
			// Without a callback, a click makes no sound and does nothing.
			if (mOnClick != null)
			{
				Sound.PlayEff(Sound.eType.FX_CLICK);
				mOnClick(mStage);
			}
		}
	}
}
