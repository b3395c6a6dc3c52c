using Android.Content;
using Android.Util;
using AndroidX.AppCompat.Widget;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews
{
    /// <summary>
    /// Radio button of the property dialogs' colour and thickness choices.
    /// </summary>
    public class CustomRadioButton : AppCompatRadioButton
    {
        public CustomRadioButton(Context context) : base(context) { }
        public CustomRadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomRadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}
