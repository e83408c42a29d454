/*
 * Wraps a serialized Text: on Awake and on Refresh it fills in the localized string for mTextID,
 * and its properties set the text or alpha and report the preferred size.
 */
#region USING

using UnityEngine;
using UnityEngine.UI;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>A Text label, showing its text id from TextData when it has one.</summary>
	public class UITextFont : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private Text mText;
		[SerializeField] private int mTextID;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		public string TEXT
		{
			set { mText.text = value; }
		}

		public float WIDTH
		{
			get { return mText.preferredWidth; }
		}

		public float HEIGHT
		{
			get { return mText.preferredHeight; }
		}

		public float ALPHA
		{
			set
			{
				Color color = mText.color;
				color.a = value;
				mText.color = color;
			}
		}
		#endregion // PROPERTY

		#region FUNCTION
		private void Awake()
		{
			Refresh();
		}

		public void Refresh()
		{
			// An id of zero or less keeps whatever text the label already has.
			if (mTextID > 0)
			{
				mText.text = TextData.GetText(mTextID);
			}
		}
		#endregion // FUNCTION
	}
} // end namespace
