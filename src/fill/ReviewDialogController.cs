using UniRx;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// Asks for a store review: Review opens the store page and stops asking for good; Later just
    /// closes.
    /// </summary>
    public class ReviewDialogController : Dialog
    {
        private void Awake()
        {
            AddButton("Review", () =>
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                PreferenceManager.ReviewControlCount = -1;
            });
            AddButton("Later", null);
        }

        public IObservable<Unit> OnDialogHideAsObservable()
        {
            return OnHideAsObservable();
        }
    }
}
