#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>The player's object (its child "cha_shark" is the character) and the item effects on it.</summary>
	public class PlayerManager : MonoBehaviour
	{
		#region PROPERTY
		public static PlayerManager Instance = null;
		private bool mItemSuperGuide = false;
		private bool mItemExtraBubble = false;
		#endregion // PROPERTY

		#region FUNCTION
		private void Awake()
		{
			Instance = this;
			GlobalData.objPlayerCharactor = gameObject;
		}

		public bool GetItemSuperGuide()
		{
			return mItemSuperGuide;
		}

		public void SetItemSuperGuide(bool _on)
		{
			mItemSuperGuide = _on;
		}

		public bool GetItemExtraBubble()
		{
			return mItemExtraBubble;
		}

		public void SetItemExtraBubble(bool _on)
		{
			mItemExtraBubble = _on;
		}
		#endregion // FUNCTION
	}
} // end namespace
