/*
 * An exit confirmation popup that plays a click sound and shows a middle banner ad while it is
 * open. Back hides the banner before closing. ClickYes quits through Util.Exit, and ClickMoreGame
 * passes a fixed address to Wand.OpenGmg.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

using System;
using Magic;

#endregion // USING

namespace SOLVITIX
{    
	public class PopupExit : Popup
	{
        #region VIRTUAL_FUNCTION
        public override void Show(RectTransform _parent, Action _onClose)
        {
            Sound.PlayEff(Sound.eType.FX_CLICK, false);

            base.Show(_parent, _onClose);

            AdsMgr.Instance.RequestBanner(AdsMgr.eBANNER_TYPE.middle, true);
        }

        public override void ClickBack()
        {
            // The banner is hidden before the base close, so it does not stay on screen after the
            // popup is gone.
            AdsMgr.Instance.HideBanner(AdsMgr.eBANNER_TYPE.middle);
            base.ClickBack();
        }
        #endregion // VIRTUAL_FUNCTION

        #region EVENT_FUNCTION
        public void ClickYes()
        {
            Util.Exit();
        }

        public void ClickMoreGame()
        {

            Wand.OpenGmg("\u200Bhttps://play.google.com/store/apps/dev?id=DEVELOPER_ID".Trim('\u200B'));
        }
        #endregion // EVENT_FUNCTION
    }
} // end namespace
