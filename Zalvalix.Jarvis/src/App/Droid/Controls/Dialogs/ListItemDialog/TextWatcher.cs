using Android.Text;
using Java.Lang;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog
{
    /// <summary>
    /// Breaks text typed into an edit text into lines of the validator's line length as it is
    /// typed.
    /// </summary>
    public class TextWatcher : Object, ITextWatcher
    {
        private readonly TextValidator _validator;
        private bool _isFormatting;

        public TextWatcher(TextValidator validator)
        {
            _validator = validator;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Replacing the text calls back here; that nested call is skipped.
            if (_isFormatting || s == null)
            {
                return;
            }

            var text = s.ToString();
            var formatted = _validator.InputLineBreaks(text);
            if (formatted == text)
            {
                return;
            }

            _isFormatting = true;
            s.Replace(0, s.Length(), formatted);
            _isFormatting = false;
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }
    }
}
