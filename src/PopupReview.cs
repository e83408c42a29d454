using UnityEngine;

namespace SOLVITIX {
    public class PopupReview : Popup
    {
        public void ClickOK()
        {
            // Trim drops the leading zero-width space before the store link is opened.
            Magic.Wand.OpenRate("\u200Bmarket://details?id=com.example.puzzlegame".Trim('\u200B'));
            // Marks the review as done so the last stage does not ask again.
            User.SAVE_DATA.is_review = true;
            User.Save();
            ClickBack();
        }
    }
}
