/*
 * A spinning busy indicator kept as a single, lazily made instance. IsShowing reports whether Show
 * ran without a later Hide. A back press closes it only after TermTime seconds have passed since
 * Show.
 */
#region USING

using UnityEngine;
using System;
#endregion // USING

namespace SOLVITIX
{    
	public class PopupIndicator : Popup
	{
		#region SERIALIZEFIELD
		[SerializeField] private Transform mImg;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		private static bool mIsShow;
		public static PopupIndicator Instance
		{
			get
			{
				if (mInst == null)
				{
					mInst = Popup.Make<PopupIndicator>("PopupIndicator");
				}
				return mInst;
			}
		}

		public static bool IsShowing
		{
			get { return mIsShow; }
		}

		/// <summary>
		/// Seconds after Show before back may close it; for example, a back press 3 seconds in is
		/// ignored.
		/// </summary>
		private int TermTime = 5;
		DateTime timePopup;

		private static PopupIndicator mInst = null;
		#endregion // PROPERTY

		#region FUNCTION
		public override void Show(RectTransform _parent)
		{
			mIsShow = true;
			Show(_parent, null);
			timePopup = DateTime.Now;
		}

		private void OnDestroy()
		{
			// Clears the shared instance, so Instance makes a new one after this one is destroyed.
			mInst = null;
		}

		public override void ClickBack()
		{
			int nTick_ = (int)(DateTime.Now - timePopup).TotalSeconds;
			if (nTick_ >= TermTime)
			{
				base.ClickBack();
			}
		}

		public override void Hide()
		{
			mIsShow = false;
			base.Hide();
		}

		private void Update()
		{
			// Turns one degree per frame, so the speed depends on the frame rate.
			mImg.Rotate(Vector3.back, 1.0f);
		}
		#endregion // FUNCTION
	}
} // end namespace
