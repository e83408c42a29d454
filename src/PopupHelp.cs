/*
 * Builds the help list by stacking one item per text id, top-down below the story text, and then
 * sizes the scroll content to fit. Each item's height comes back from HelpItem.Set and moves a
 * running y down. After the first item, the separate help text is placed at the current y and its
 * height is added as well.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupHelp : Popup
	{
		#region CONST
        private const float LINE_OFFSET_Y = 100f;
		/// <summary>
		/// One entry per help line; index i also picks mIcons[i], so mIcons needs at least as many
		/// entries.
		/// </summary>
		private readonly int[] TEXT_IDS = new int[]
		{
			230809, 230810, 230811, 230812, 230813, 230814
		};
		#endregion // CONST

		#region SERIALIZEFIELD
        [SerializeField] private RectTransform[] mIcons;
        [SerializeField] private ScrollRect mScrollRect;        
        [SerializeField] private RectTransform mPrefab;
        [SerializeField] private Text mTextStory;
        [SerializeField] private Text mTextHelp;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		private List<HelpItem> mHelpItems = new List<HelpItem>();
		#endregion // PROPERTY

		#region FUNCTION
		private void OnDestroy()
		{
			if (mHelpItems != null)
			{
				mHelpItems.Clear();
			}
			mHelpItems = null;
        }

		public override void Show(RectTransform _parent)
		{
			base.Show(_parent);

			RectTransform rectTransform = mPrefab;
			Transform parent = mPrefab.parent;
            // The running y, which grows more negative downwards, starts 5 units below the story
            // text's preferred height.
            float fLineY_ = -mTextStory.preferredHeight - 5f;
            for (int i = 0; i < TEXT_IDS.Length; ++i)
			{
				// Every row is a copy; the prefab is hidden at the end.
				rectTransform = Instantiate(mPrefab);
                rectTransform.SetParent(parent, false);
                rectTransform.localScale = Vector3.one;
                rectTransform.anchoredPosition = mPrefab.anchoredPosition;
                Vector3 v3Pos_ = rectTransform.anchoredPosition;
                v3Pos_.y = fLineY_;
                rectTransform.anchoredPosition = v3Pos_;

				mHelpItems.Add(rectTransform.GetComponent<HelpItem>());

				string strText_ = TextData.GetText(TEXT_IDS[i]);

                // 1줄 줄바꿈 문제로 수정
                int nIndex_ = strText_.IndexOf(']');
                if(nIndex_ >= 0)
                { 
                    // For the first entry, the text up to and including the first ']' is cut off;
                    // later entries get a line break after it, and text without ']' is left as is.
                    if(i == 0)
                    {
                        strText_ = strText_.Substring(nIndex_ + 1);
                    }
                    else
                    {
                        strText_ = strText_.Insert(nIndex_ + 1, "\n");
                    }
                }
                

				// For example, an item that reports a height of 60 moves y down by 60 + 100 = 160.
				fLineY_ -= (mHelpItems[i].Set(mIcons[i], strText_) + LINE_OFFSET_Y);

                if(i == 0)
                {
                    v3Pos_ = mTextHelp.rectTransform.anchoredPosition;
                    v3Pos_.y = fLineY_;
                    mTextHelp.rectTransform.anchoredPosition = v3Pos_;
                    fLineY_ -= mTextHelp.preferredHeight;
                    fLineY_ -= LINE_OFFSET_Y;
                }
            }
            Vector2 v2Size_ = mScrollRect.content.sizeDelta;
            // The content height is the total drop plus one more offset; for example, a final y of
            // -900 gives a height of 1000.
            v2Size_.y = -(fLineY_ - LINE_OFFSET_Y);
            mScrollRect.content.sizeDelta = v2Size_;
            mPrefab.gameObject.SetActive(false);
		}
		#endregion // FUNCTION
	}
} // end namespace
