/*
 * Draws a whole number as a centered row of digit sprites, creating child images from mPrefab as
 * needed and hiding the spares. It also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
	[ExecuteInEditMode]
	public class   UIImgNum : MonoBehaviour
	{
		[SerializeField]	private int				mFontSize	=38;
		[SerializeField]	private Sprite[]		mSpriteNums;
		[SerializeField]	private RectTransform	mPrefab;
		[SerializeField]	private SpriteAlignment	mAlign;
		[SerializeField]	private int				mXOffset;
        [SerializeField]	private Color			mColor      = Color.white;


        [SerializeField]	private long			mNum;
        private Transform		mTransform;
		private Image[]			mImgs;





        /// <summary>
        /// Reaches only images already cached by a Set call, so before the first Set it does
        /// nothing.
        /// </summary>
        public virtual Color     COLOR
        {
            set
            {
                if (null != mImgs)
                {
                    for (int i = 0; i < mImgs.Length; i++)
                    {
                        mImgs[i].color = value;
                    }
                }
            }
        }

		public void Set(long _n)
		{
			Set(_n, mXOffset);
		}

		public void Set(long _n, int _xoffset)
		{
			if (mTransform == null)
				ResetComponent();

			// Zero and negative values both show a single 0 digit.
			if (_n <= 0)
			{
				SetZero();
				return;
			}

			string	num_		=_n.ToString();

			int		count_		=num_.Length;
			Vector3	vec3_		=Vector3.zero;

			RectTransform	rect	=mPrefab;
			// Children are only added here. ResetComponent then collects every child Image,
			// including inactive ones.
			if (mTransform.childCount < count_)
			{
				for (int i=0, max=count_-mTransform.childCount; i<max; ++i)
				{
					rect	=Instantiate(mPrefab, mTransform);
					rect.SetParent(mTransform);
					rect.localScale		=mPrefab.localScale;
					rect.localPosition	=mPrefab.localPosition;
					rect.SetAsLastSibling();
				}
			}
			ResetComponent();

            // Assumes 100 pixels per unit and uses digit 0's sprite size for every digit. A 0.5 by
            // 0.4 unit sprite with mFontSize 38 gives a scale of 0.76 and a width of 30.4.
            float scale_ = mFontSize / (mSpriteNums[0].bounds.size.y * 100);
            float width_ = (mSpriteNums[0].bounds.size.x * 100) * scale_;

			// Centers the row: three digits of width 30.4 with offset 0 land at -30.4, 0 and 30.4.
			float	startPos_	=-((count_-1) * (width_+_xoffset)) * 0.5f;
			float	addOffset_	=(width_+_xoffset);

			for (int i=0; i<count_; ++i)
			{
				// Subtracting '0' turns char '0' to '9' into 0 to 9.
				int	num	=num_[i] - '0';

				rect	=mImgs[i].rectTransform;
				rect.gameObject.SetActive(true);
				rect.localScale		=Vector3.one * scale_;
				vec3_				=rect.anchoredPosition3D;
				vec3_.x				=startPos_;
				rect.anchoredPosition	=vec3_;

				mImgs[i].sprite		=mSpriteNums[num];
				startPos_			+=addOffset_;
			}

			for (int i=count_; i<mImgs.Length; ++i)
				mImgs[i].gameObject.SetActive(false);
		}

		public void SetFontSize(int _size)
		{
			// Takes effect on the next Set.
			mFontSize	=_size;
		}

		private void SetZero()
		{
			mImgs[0].gameObject.SetActive(true);
			mImgs[0].sprite	=mSpriteNums[0];
			mImgs[0].GetComponent<RectTransform>().anchoredPosition	=Vector2.zero;

			for (int i=1; i<mImgs.Length; ++i)
				mImgs[i].gameObject.SetActive(false);
		}

		private void ResetComponent()
		{
			if (mTransform == null)
				mTransform	=transform;

			mImgs	=GetComponentsInChildren<Image>(true);
		}
	}
}
