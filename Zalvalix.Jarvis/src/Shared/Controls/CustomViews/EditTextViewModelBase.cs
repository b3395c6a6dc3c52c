/*
 * Holds the state of an editable text field: its text, a hint id localized on read, keyboard and
 * background flags, and an optional validation pattern. Text and Hint raise their change events
 * only when the value really changes. Done lets the view report the done key through DonePressed,
 * and IsValidInput checks the current text against RegexPattern.
 */
using System;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using System.Text.RegularExpressions;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    public class EditTextViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Two alternatives: up to seven digits followed by groups introduced by ', " and /, each
        /// with up to two digits; or up to seven digits with an optional comma or dot part of up to
        /// seven digits. For example, 12'3"4/8 and 3.25.
        /// </summary>
        public const string MeasurementInputRegex = "^([\\d]{0,7})([']{1}[\\d]{0,2})([\"]{1}[\\d]{0,2})([/]{1}[\\d]{0,2})|([\\d]{0,7})([,.]{1}[\\d]{0,7})?$";

        public enum EKeyboardType
        {
            Default,
            Text,
            Numeric
        }

        private string _text = string.Empty;
        private string _hint = string.Empty;

        private string _regexPattern = string.Empty;
        private bool _numericKeyPad = false;
        private bool _useZalvalixAppDefaultBkg = true;

        public event EventHandler TextChanged;
        public event EventHandler HintChanged;
        public event EventHandler DonePressed;

        public string Text
        {
            get {
                return _text;
            }

            set {
                if (_text != value)
                {
                    _text = value;
                    NotifyTextChanged();
                }
            }
        }

        public bool NumericKeyPad
        {
            get { return _numericKeyPad; }
            set { _numericKeyPad = value; }
        }

        public string Hint
        {
            get {
                // The stored value is a text id that is translated on every read, while the setter
                // compares raw ids.
                return TextLocalization.GetLocalizedText(_hint);
            }

            set {
                if (_hint != value)
                {
                    _hint = value;
                    NotifyHintChanged();
                }
            }
        }

        public string RegexPattern
        {
            get {
                return _regexPattern;
            }

            set {
                _regexPattern = value;
            }
        }

        public bool UseZalvalixAppDefaultBackground
        {
            get {
                return this._useZalvalixAppDefaultBkg;
            }
            set { 
                this._useZalvalixAppDefaultBkg = value;
            }
        }
        public bool IsValidInput()
        {
            // An empty pattern means no validation, so any text is accepted.
            return string.IsNullOrEmpty(_regexPattern) || Regex.IsMatch(Text, _regexPattern);
        }

        public void Done()
        {
            NotifyDonePressed();
        }

        private void NotifyHintChanged()
        {
            HintChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyDonePressed()
        {
            DonePressed?.Invoke(this, EventArgs.Empty);
        }
    }
}
