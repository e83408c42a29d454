/*
 * Yes/no dialog. No closes through the callback given to Show. Yes either closes with the yes
 * callback or runs it and stays open, depending on _clickYesHide.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
	public class PopupYesNo : Popup
	{
		[SerializeField]	private Text	mTextMsg;
		private bool			mIsClickYesHide	=false;
		private System.Action	mOnYes			=null;



		void OnDestroy()
		{
			mOnYes	=null;
		}



		public void Show(RectTransform _parent, bool _clickYesHide, string _title, string _msg, System.Action _onYes, System.Action _onNo)
		{
			base.Show(_parent, _onNo);

			mIsClickYesHide	=_clickYesHide;
			mTextMsg.text	=_msg;
			mOnYes			=_onYes;
		}

		public void ClickYes()
		{
			if (mIsClickYesHide)
			{
				mOnClose	=mOnYes;
				base.ClickBack();
			}
			else
			{
				if (mOnYes != null)
					mOnYes.Invoke();
			}
		}
	}
}
