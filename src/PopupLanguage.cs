/*
 * A language picker that lays out fourteen buttons in two columns. Choosing a button only updates
 * the pending mSystemLanguage and the selection marks. The language is saved and the text reloaded
 * when the popup closes through back, and only if the choice changed.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupLanguage : Popup
	{
        #region CONST
        private const float LIST_X = 142f;
        private const float LIST_SY = 235f;
        private const float LIST_OFFSET_Y = 95f;        
        #endregion // CONST

		#region SERIALIZEFIELD
		[SerializeField] private RectTransform mPrefab;		        
        #endregion // SERIALIZEFIELD

        #region PROPERTY
        /// <summary>
        /// The pending choice, which starts as the saved language.
        /// </summary>
        private SystemLanguage mSystemLanguage;
		private List<LanguageItem> mLanguageItems = new List<LanguageItem>();
        #endregion // PROPERTY

        #region FUNCTION
        private void OnDestroy()
		{
			if (mLanguageItems != null)
			{
				mLanguageItems.Clear();
			}
			mLanguageItems = null;
		}

		public override void Show(RectTransform _parent, Action _onClose)
		{
			base.Show(_parent, _onClose);

			mSystemLanguage = User.SAVE_DATA.language;

			RectTransform rectTransform = mPrefab;
			Transform parent = mPrefab.parent;
			// Fourteen slots in index order; the prefab itself becomes slot 0 and the others are
			// copies.
			for (int i = 0; i < 14; ++i)
			{
				if (i > 0)
				{
					rectTransform = Instantiate(mPrefab);
				}
				rectTransform.SetParent(parent);
				rectTransform.localScale = mPrefab.localScale;
				// Even indices go left at -142 and odd ones right at 142, and each pair shares a
				// row 95 lower; for example, index 5 sits at (142, 235 - 2 * 95 = 45).
				rectTransform.localPosition = new Vector3((i % 2) == 0 ? -LIST_X : LIST_X, LIST_SY - i / 2 * LIST_OFFSET_Y, 0f);

				mLanguageItems.Add(rectTransform.GetComponent<LanguageItem>());
				// The slot whose index matches the saved language starts selected.
				mLanguageItems[i].Set(TextData.GetIDX(User.SAVE_DATA.language) == i, i, (_idx) =>
				{
					ClickButton(_idx);
				});
			}
		}

		public override void ClickBack()
		{
			// Save data and text are touched only when the pending choice differs from the saved
			// one.
			if (User.SAVE_DATA.language != mSystemLanguage)
			{
				User.SAVE_DATA.language = mSystemLanguage;
				User.Save();

				TextData.Load(User.SAVE_DATA.language);
			}

			base.ClickBack();
		}

		private void ClickButton(int _idx)
		{
			for (int i = 0; i < mLanguageItems.Count; ++i)
			{
				mLanguageItems[i].IsSelect = (i == _idx);
			}
			// Maps the slot index back to a language for the save in ClickBack.
			mSystemLanguage = TextData.GetSystemLanguage(_idx);
		}
		#endregion // FUNCTION
	}
} // end namespace
