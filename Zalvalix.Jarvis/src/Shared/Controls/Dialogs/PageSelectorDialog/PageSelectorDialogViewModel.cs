using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using System;
using System.ComponentModel;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.PageSelectorDialog
{
    /// <summary>
    /// Page chooser for a PDF. The page number is 1-based for the user, and
    /// CurrentSelectedPageNumberLogical gives the 0-based index.
    /// </summary>
    public class PageSelectorDialogViewModel : DialogViewModel
    {
        private readonly EditTextViewModelBase _selectedPageNumberEditTextView;
        private readonly int _numberOfPages;
        private int _currentSelectedPageNumber;
        private readonly Action _openPdfAction;
        private readonly Action _okAction;
        private bool _isInRange;
        private readonly string _description;
        private readonly string _okButtonText;
        private readonly string _pdfButtonText;
        private readonly string _titleText;

        /// <summary>
        /// Initiates a new instance of a page selector dialog view model.
        /// </summary>
        /// <param name="numberOfPages">The number pages.</param>
        /// <param name="openPdfAction">The open pdf action.</param>
        /// <param name="okAction">The ok action.</param>
        public PageSelectorDialogViewModel(int numberOfPages, Action openPdfAction, Action okAction)
        {
            _numberOfPages = numberOfPages;
            _currentSelectedPageNumber = 1;
            _isInRange = true;
            _okAction = okAction;
            _selectedPageNumberEditTextView = new EditTextViewModelBase();
            _selectedPageNumberEditTextView.Text = _currentSelectedPageNumber.ToString();
            _openPdfAction = openPdfAction;
            _okAction = okAction;

            _description = TextLocalization.GetLocalizedText("dialog.page_selector_dialog.description");
            _okButtonText = TextLocalization.GetLocalizedText("dialog.page_selector_dialog.button.ok");
            _pdfButtonText = TextLocalization.GetLocalizedText("dialog.page_selector_dialog.button.open_pdf");
            _titleText = TextLocalization.GetLocalizedText("dialog.page_selector_dialog.title_text");
        }

        /// <summary>
        /// Gets the selected page number edit text view model.
        /// </summary>
        /// <value>The selected page number edit text view model.</value>
        public EditTextViewModelBase SelectedPageNumber => _selectedPageNumberEditTextView;

        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        /// <value>The number of pages.</value>
        public int NumberOfPages => _numberOfPages;

        /// <summary>
        /// Gets the default value string.
        /// </summary>
        /// <value>The default value string.</value>
        public string DefaultValueString => _selectedPageNumberEditTextView.Text;

        /// <summary>
        /// Gets a value indicating whether the current selected page is in range.
        /// </summary>
        /// <value><c>true</c> if it is in range; otherwise, <c>false</c>.</value>
        public bool IsInRange => _isInRange;

        /// <summary>
        /// Gets the current selected page number.
        /// </summary>
        /// <value>The current selected page number.</value>
        public int CurrentSelectedPageNumber => _currentSelectedPageNumber;

        /// <summary>
        /// Gets the logical value of the current selected page number.
        /// </summary>
        /// <value>The current selected page number logical.</value>
        public int CurrentSelectedPageNumberLogical => _currentSelectedPageNumber - 1;

        /// <summary>
        /// Gets the open PDF action.
        /// </summary>
        /// <value>The open PDF action.</value>
        public Action OpenPdfAction => _openPdfAction;

        /// <summary>
        /// Gets the ok action.
        /// </summary>
        /// <value>The ok action.</value>
        public Action OkAction => _okAction;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description => ReplaceNumberOfPages();

        /// <summary>
        /// Gets the ok button text.
        /// </summary>
        /// <value>The ok button text.</value>
        public string OkButtonText => _okButtonText;

        /// <summary>
        /// Gets the pdf button text.
        /// </summary>
        /// <value>The pdf button text.</value>
        public string PdfButtonText => _pdfButtonText;

        public string TitleText => _titleText;

        /// <summary>
        /// "%1" in the localized description is replaced with the page count, for example 12 pages
        /// fills in "12".
        /// </summary>
        private string ReplaceNumberOfPages()
        {
            return _description.Replace("%1", $"{_numberOfPages}");
        }

        /// <summary>
        /// Text that does not parse leaves the previous number and range state unchanged. Numbers
        /// that parse are stored even when out of range, with IsInRange set to false, so the caller
        /// can check it before using the page.
        /// </summary>
        internal void OnTextChanged()
        {
            if (Int32.TryParse(_selectedPageNumberEditTextView.Text, out int result))
            {
                if (IsPageInRange(result))
                {
                    _currentSelectedPageNumber = result;
                    _isInRange = true;
                }
                else
                {
                    _currentSelectedPageNumber = result;
                    _isInRange = false;
                }
            }
        }

        private bool IsPageInRange(int page) => page > 0 && page <= _numberOfPages;

        /// <summary>
        /// The arrows only move within 1..NumberOfPages. A stored out-of-range number such as 0 or
        /// 15 of 12 can still step back into range. The edit text is not updated here, so the view
        /// has to refresh it.
        /// </summary>
        internal void RightArrowAction()
        {
            if (_currentSelectedPageNumber < _numberOfPages)
            {
                _currentSelectedPageNumber++;
                _isInRange = IsPageInRange(_currentSelectedPageNumber);
            }
        }

        /// <summary>
        /// This stops at page 1, so the logical index never goes below 0 through the arrows.
        /// </summary>
        internal void LeftArrowAction()
        {
            if (_currentSelectedPageNumber > 1)
            {
                _currentSelectedPageNumber--;
                _isInRange = IsPageInRange(_currentSelectedPageNumber);
            }
        }
    }
}
