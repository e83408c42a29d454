/*
 * Pause popup that toggles background music and sound effects in User.SAVE_DATA and closes through
 * either a resume or an exit callback. Both close paths go through ClickBack, which saves the user
 * data first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
	public class PopupPause : Popup
	{
		[SerializeField]	private Image	mBgm;
		[SerializeField]	private Image	mFx;
		private System.Action	mOnExit	=null;



		void OnDestroy()
		{
			mOnExit	=null;
		}



		public void Show(RectTransform _parent, System.Action _onExit, System.Action _onResume)
		{
			base.Show(_parent, _onResume);

			SetOnOff(User.SAVE_DATA.is_bgm, mBgm);
			SetOnOff(User.SAVE_DATA.is_fx,	mFx);

			mOnExit	=_onExit;
		}



		/// <summary>
		/// Full white marks an option as on and mid grey (0.5) as off.
		/// </summary>
		private void SetOnOff(bool _b, Image _img)
		{
			if (_b)
				_img.color	=Color.white;
			else
				_img.color	=new Color(0.5f, 0.5f, 0.5f);
		}

		public void ClickBGM()
		{
			User.SAVE_DATA.is_bgm	=!User.SAVE_DATA.is_bgm;
			SetOnOff(User.SAVE_DATA.is_bgm, mBgm);
			
			if (User.SAVE_DATA.is_bgm)
				Sound.ResumeBgm(Sound.CURR_BGM);
			else
				Sound.PauseBgm(Sound.CURR_BGM);
		}

		public void ClickFX()
		{
			User.SAVE_DATA.is_fx	=!User.SAVE_DATA.is_fx;
			SetOnOff(User.SAVE_DATA.is_fx, mFx);

			if (User.SAVE_DATA.is_fx)
				Sound.PlayEff(Sound.eType.FX_BUBBLE_FIRE);
		}

		public override void ClickBack()
		{
			User.Save();
			base.ClickBack();
		}

		public void ClickExit()
		{
			// Swaps the close callback for the exit one before closing, so exit and resume share
			// one close path.
			mOnClose	=mOnExit;
			ClickBack();
		}

		public void ClickResume()
		{
			ClickBack();
		}
	}
}
