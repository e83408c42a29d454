/*
 * A notice popup that ignores back presses, so only ClickOK closes it; ClickOK runs the close
 * callback once, clears it and then hides.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;


#endregion // USING

namespace SOLVITIX
{    
	public class PopupComingSoon : Popup
	{
        #region VIRTUAL_FUNCTION
        public override void ClickBack()
        {
        }
        #endregion // VIRTUAL_FUNCTION

        #region EVENT_FUNCTION
        public void ClickOK()
        {
            if (mOnClose != null)
            {
                mOnClose();
            }
            mOnClose = null;
            Hide();
        }
        #endregion // EVENT_FUNCTION
	}
} // end namespace
