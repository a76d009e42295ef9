using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace InstallApp.Droid.Helpers
{
    /// <summary>
    /// Soft keyboard helpers for the views.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Hides the keyboard shown for the view's window; a null view (nothing focused) is ignored.
        /// </summary>
        public static void HideKeyboard(View view)
        {
            if (view == null)
            {
                return;
            }

            var imm = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void ShowKeyboardFor(View view)
        {
            view.RequestFocus();
            var imm = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
