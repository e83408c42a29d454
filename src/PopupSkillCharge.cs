/*
 * Confirms the purchase of a skill charge for gold. When gold is short it opens the gold shop;
 * otherwise it pays and runs the charge callback on close. A static tutorial flag, shared by every
 * instance, makes the charge free.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
	public class PopupSkillCharge : Popup
	{
		[SerializeField]	private GoldDisplayer	mGoldDisplayer;
		[SerializeField]	private Sprite[]		mSprites;
		[SerializeField]	private Image			mImg;
		[SerializeField]	private Text			mTextCost;
		[SerializeField]	private GameObject		mObjTouchArrow;
		private int				mID;
		private int				mNeedGold;
		private System.Action	mOnCharge;
        private static bool     bIsTutorial     = false;


		public void Show(RectTransform _parent, int _id, System.Action _onCharge)
		{
			base.Show(_parent);

			mID				=_id;
			mOnCharge		=_onCharge;
			Skill.Book	book_	=Skill.GetBook(_id);
			// Ids start at 1: id 1 uses mSprites[0].
			mImg.sprite		=mSprites[_id-1];
			// "#,#0" adds group separators, so 12500 shows as 12,500.
			mTextCost.text	=book_.NEED_GOLD.ToString("#,#0");
			mNeedGold		=book_.NEED_GOLD;

            //튜토리얼 시 스킬 구매 비용 무료 처리
            if (true == bIsTutorial)
            {
                mTextCost.text = "0";
                mNeedGold = 0;
                mObjTouchArrow.SetActive(true);
            }
            else
                mObjTouchArrow.SetActive(false);
		}

		public void ClickBuy()
		{
			if (User.GOLD < mNeedGold)
			{
				PopupGoldShop	p	=Popup.Make<PopupGoldShop>("PopupGoldShop");
				p.Show(PARENT, ()=>
				{
					mGoldDisplayer.Refresh();
				}, null);
			}
			else
			{
				User.GOLD	-=mNeedGold;
				User.Save();

				if (!bIsTutorial)
					Flurry.SendEvent("SKILL_CHARGE_"+mID, "stage",GlobalData.nCurrentLevel.ToString());
				
				// The charge callback becomes the close callback, so it runs when the popup
				// closes.
				mOnClose	=mOnCharge;
				ClickBack();
			}
		}

        public static void SetTutorial(bool _bIsTutorial)
        {
            bIsTutorial = _bIsTutorial;
        }
	}
}
