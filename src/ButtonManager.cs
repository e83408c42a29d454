#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>The in-game item buttons.</summary>
	public class ButtonManager : MonoBehaviour
	{
		#region PROPERTY
		public static ButtonManager Instance = null;
		/// <summary>Set by the item shop while a purchase or an ad is under way.</summary>
		public bool bPurchaseCheck = false;
		#endregion // PROPERTY

		#region FUNCTION
		private void Awake()
		{
			Instance = this;
		}

		public void ButtonItem0()
		{
			if (!PlayerManager.Instance.GetItemSuperGuide() && UseItem(Item.eItem.ITEM1))
			{
				PlayerManager.Instance.SetItemSuperGuide(true);
			}
		}

		public void ButtonItem1()
		{
			if (!PlayerManager.Instance.GetItemExtraBubble() && UseItem(Item.eItem.ITEM2))
			{
				PlayerManager.Instance.SetItemExtraBubble(true);
			}
		}

		public void ButtonItem2()
		{
			if (SkillManager.Instance.GetSkillCode() != SkillManager.ITEM_SKILL_CODE && UseItem(Item.eItem.ITEM3))
			{
				SkillManager.Instance.SetSkillCode(SkillManager.ITEM_SKILL_CODE);
			}
		}

		/// <summary>Spends one held unit; false when none is held.</summary>
		private bool UseItem(Item.eItem _item)
		{
			if (Item.GetCnt(_item) <= 0)
			{
				return false;
			}
			Item.AddCnt(_item, -1);
			Item.Save();
			return true;
		}
		#endregion // FUNCTION
	}
} // end namespace
