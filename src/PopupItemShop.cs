/*
 * Shows one item for sale and grants it either by store purchase or by a watched video ad.
 * ButtonManager.bPurchaseCheck is raised while either request is pending and lowered in its
 * callback. The static bClickBuy flag is set after a successful paid purchase and is read or
 * cleared elsewhere through GetBuyClick and SetBuyClick.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupItemShop : Popup
	{
        #region SERIALIZEFIELD
        [SerializeField] private Sprite[] mSprites;        
        [SerializeField] private Text mTextItemName;
        [SerializeField] private Image mImg;
        [SerializeField] private Text mTextGainCnt;
        [SerializeField] private Text mTextItemDesc;
        #endregion // SERIALIZEFIELD

        #region PROPERTY
        /// <summary>
        /// The item chosen in Show; ClickBuy and ClickFree both act on it.
        /// </summary>
        private Item.eItem mItemType;
        private static bool bClickBuy = false;


        #endregion // PROPERTY

        #region FUNCTION
        public void Show(RectTransform _parent, Item.eItem _eitem, Action _onClose)
        {
            base.Show(_parent, _onClose);

            mItemType = _eitem;

            Item.Book itemBook = Item.GetBook(mItemType);
            
            mTextItemName.text = Item.GetName(_eitem);
            // Item enum values start at 1, so ITEM1 uses mSprites[0].
            mImg.sprite = mSprites[(int)_eitem - 1];

            // The shown count is the IAP book's quantity, the same amount ClickBuy grants.
            IAP.Book iapBook = IAP.GetBook(itemBook.IAP_ID);
            mTextGainCnt.text = string.Format("x{0}", iapBook.IAP_QTY.ToString());

            mTextItemDesc.text = Item.GetDescription(_eitem);
        }

        public void ClickBuy()
        {
            Sound.PlayEff(Sound.eType.FX_CLICK, false);
            Item.Book itemBook = Item.GetBook(mItemType);
            Menu.ShowActivityIndicator(PARENT);

            ButtonManager.Instance.bPurchaseCheck = true;
            IAPMgr.Instance.Purchase(IAP.GetPID(IAP.GetBook(itemBook.IAP_ID)), (_result) =>
            {
                Menu.HideActivityIndicator();
                ButtonManager.Instance.bPurchaseCheck = false;
                if (_result)
                {
                    Flurry.SendEvent("BUY_ITEM_" + (int)mItemType, "stage", GlobalData.nCurrentLevel.ToString());
                    ApplyAddCnt(IAP.GetBook(itemBook.IAP_ID).IAP_QTY);

                    // Set only after a successful paid purchase; the free ad path leaves it
                    // unchanged.
                    bClickBuy = true;

                    base.Hide();
                }
            });
        }

        public void ClickFree()
        {

            Sound.PlayEff(Sound.eType.FX_CLICK, false);

            ButtonManager.Instance.bPurchaseCheck = true;
            User.ShowVideoAds(PARENT, (_b) =>
            {
                ButtonManager.Instance.bPurchaseCheck = false;
                if (_b)
                {
                    Flurry.SendEvent("BUY_ITEM_FREE_" + (int)mItemType, "stage", GlobalData.nCurrentLevel.ToString());

                    // For ITEM1, a completed ad adds one only while PlayerManager reports the
                    // super guide off, then presses the matching item button either way.
                    if (mItemType == Item.eItem.ITEM1)
                    {
                        if(PlayerManager.Instance.GetItemSuperGuide() == false)
                        { 
                            ApplyAddCnt(1);
                        }

                        ButtonManager.Instance.ButtonItem0();

                    }
                    else if (mItemType == Item.eItem.ITEM2)
                    {

                        if (PlayerManager.Instance.GetItemExtraBubble() == false)
                        { 
                            ApplyAddCnt(1);
                        }

                        ButtonManager.Instance.ButtonItem1();

                    }
                    else if (mItemType == Item.eItem.ITEM3)
                    {

                        // For ITEM3, the count is added only when SkillManager exists and its
                        // skill code differs from ITEM_SKILL_CODE; ButtonItem2 is called either
                        // way.
                        if(SkillManager.Instance != null && SkillManager.Instance.GetSkillCode() != SkillManager.ITEM_SKILL_CODE)
                        { 
                            ApplyAddCnt(1);
                        }

                        ButtonManager.Instance.ButtonItem2();
                    }

                    // On a failed ad the popup stays open.
                    base.Hide();
                }
            });
        }

        private void ApplyAddCnt(int _cnt)
        {
            // The count is saved right after adding, so the grant persists.
            Item.AddCnt(mItemType, _cnt);
            Item.Save();
        }

        public static void SetBuyClick(bool _b)
        {
            bClickBuy = _b;
        }

        public static bool GetBuyClick()
        {
            return bClickBuy;
        }

        #endregion // FUNCTION
    }
} // end namespace
