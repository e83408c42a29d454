/*
 * Lists the gold packages from IAP books of type GOLD, sorted by ORDER, as rows built from a
 * prefab. Each row reports its id to ClickButton. ClickButton either shows a video ad for a fixed
 * free amount or runs a store purchase, and on success ApplyGold credits the gold.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupGoldShop : Popup
	{
        #region CONST
        /// <summary>
        /// The first row sits at y 218 and each later row 92 lower; for example, the third row is
        /// at 218 - 184 = 34.
        /// </summary>
        private const float LIST_SY = 218f;
        private const float LIST_OFFSET_Y = 92f;        
        #endregion // CONST

		#region SERIALIZEFIELD
		[SerializeField] private GoldDisplayer mGoldDisplayer;
        [SerializeField] private Sprite[] mImgTags;
        [SerializeField] private RectTransform mPrefab;
        #endregion // SERIALIZEFIELD

        #region PROPERTY
        private Action mOnRefresh = null;
		private List<GoldShopItem> mGoldShopItems = new List<GoldShopItem>();
		#endregion // PROPERTY

        #region FUNCTION
        private void OnDestroy()
		{
			if (mGoldShopItems != null)
			{
				mGoldShopItems.Clear();
			}
			mGoldShopItems = null;
            mOnRefresh = null;
        }

		public void Show(RectTransform _parent, Action _onRefresh, Action _onClose)
		{
			base.Show(_parent, _onClose);

			List<IAP.Book> books = IAP.GetBooks();
			List<IAP.Book> goldBooks = new List<IAP.Book>();
			for (int i = 0; i < books.Count; ++i)
			{
				if (books[i].IAP_ITEM_TYPE.Equals("GOLD"))
				{
					goldBooks.Add(books[i]);
				}
			}

			goldBooks.Sort((_a, _b) =>
			{
				if (_a.ORDER < _b.ORDER)
					return -1;

				return 1;
			});

			// The prefab itself becomes the first row, and copies are made only from the second
			// row on, all under the prefab's parent.
			RectTransform rectTransform = mPrefab;
			Transform parent = mPrefab.parent;
			for (int i = 0; i < goldBooks.Count; ++i)
			{
				if (i > 0)
				{
					rectTransform = Instantiate(mPrefab);
				}
				rectTransform.SetParent(parent);
				rectTransform.localScale = mPrefab.localScale;
				rectTransform.localPosition = new Vector3(0f, LIST_SY - LIST_OFFSET_Y * i, 0f);

				// mGoldShopItems[i] lines up with goldBooks[i], which the Set call below relies
				// on.
				mGoldShopItems.Add(rectTransform.GetComponent<GoldShopItem>());
				
				IAP.Book book = goldBooks[i];
                
                Sprite tagSprite = null;
                // A tag icon is found by matching sprite names; an empty TAG_ICON or no match
                // leaves the row without a tag.
                if(!string.IsNullOrEmpty(book.TAG_ICON))
                {
                    for(int j = 0; j < mImgTags.Length; ++j)
                    {
                        if (mImgTags[j].name.Equals(book.TAG_ICON))
                        {
                            tagSprite = mImgTags[j];
                            break;
                        }
                    }
                }

				// A price of 0 or below marks the row as free; the row reports its IAP id back to
				// ClickButton.
				mGoldShopItems[i].Set(book.IAP_ID, tagSprite,  book.IAP_QTY, book.BONUS, book.IAP_PRICE <= 0, (_id) => 
				{
					ClickButton(_id);
				});

			}

			// Stored after the rows are built; ApplyGold calls it so the caller can refresh its
			// own gold display.
			mOnRefresh = _onRefresh;
		}

        private void ClickButton(int _id)
        {
            IAP.Book book = IAP.GetBook(_id);
            // Free rows credit IAP.ADD_FREE_GOLD_CNT after a completed ad, not the book's IAP_QTY.
            if (book.IAP_PRICE <= 0)
            {
                User.ShowVideoAds(PARENT, (_b) =>
                {
                    if (_b)
                    {
                        this.ApplyGold(IAP.ADD_FREE_GOLD_CNT);
                    }
                });
            }
            else
            {
                // The indicator is hidden in the purchase callback whatever the result, and gold
                // is added only on success.
                Menu.ShowActivityIndicator(PARENT);
                IAPMgr.Instance.Purchase(IAP.GetPID(book), (_result) =>
                {
                    Menu.HideActivityIndicator();
                    if (_result)
                    {
                        this.ApplyGold(book.IAP_QTY);
                    }
                });
            }
        }

		/// <summary>
		/// Gold is saved first and the displays are refreshed after, including the caller's display
		/// through mOnRefresh.
		/// </summary>
		private void ApplyGold(int _gold)
		{
			User.GOLD += _gold;
			User.Save();

			mGoldDisplayer.Refresh();
			if (mOnRefresh != null)
			{
				mOnRefresh();
			}
		}
        #endregion // FUNCTION
	}
} // end namespace
