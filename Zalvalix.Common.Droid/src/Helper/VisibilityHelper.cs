/*
 * Maps the data model's visibility states onto Android view states. Collapsed becomes Gone, which,
 * unlike Invisible, also gives up the view's layout space.
 */
using Android.Views;
using Zalvalix.DataModel.Common;
using System;

namespace Zalvalix.Common.Droid.Helper
{
    public static class VisibilityHelper
    {
        public static ViewStates EvaluateVisibility(VisibilityStates visibilityStates)
        {
            if (visibilityStates == VisibilityStates.Collapsed)
            {
                return ViewStates.Gone;
            }
            if (visibilityStates == VisibilityStates.Visible)
            {
                return ViewStates.Visible;
            }
            if (visibilityStates == VisibilityStates.Inivisible)
            {
                return ViewStates.Invisible;
            }
            // Any other value, such as an undefined integer cast to the enum, throws instead of
            // falling back to a default.
            throw new Exception("Invalid visibility viewstate: " + visibilityStates.ToString());
        }
    }
}
