/*
 * Shows, hides or restarts the soft keyboard for the activity the application reports as active.
 * Every method goes through GetActivity, whose cast requires the application context to implement
 * IDistoDroidApplication and throws an InvalidCastException otherwise.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Zalvalix.Common.Droid.Helper
{
    public class ViewHelper
    {
        public static Activity GetActivity()
        {
            var distoDroidApplication = (IDistoDroidApplication)Application.Context;
            var activity = distoDroidApplication.ActiveActivity;
            return activity;
        }

        public static void CloseKeyboard()
        {
            var activity = GetActivity();
            var view = activity
                .CurrentFocus;
            // With no focused view there is no window token to target, so the call does nothing.
            if (view != null)
            {
                var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        public static void OpenKeyboard()
        {
            var activity = GetActivity();
            var view = activity
                .CurrentFocus;
            if (view != null)
            {
                var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                // Forced keeps the keyboard open until it is explicitly hidden.
                imm.ShowSoftInput(view, ShowFlags.Forced);
            }
        }

        public static void RestartKeyboard(View view)
        {
            var imm = (InputMethodManager)GetActivity().GetSystemService(Context.InputMethodService);
            // Makes the input method re-read this view's input settings, for example after its
            // input type changes.
            imm.RestartInput(view);
        }
    }
}
