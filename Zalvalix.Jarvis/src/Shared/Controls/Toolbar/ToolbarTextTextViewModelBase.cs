/*
 * Toolbar item with a main and a secondary line of localized text, each held in its own
 * LocalizedTextViewViewModelBase created at construction.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	public class ToolbarTextTextViewModelBase : ToolbarItemViewModelBase
    {
		private readonly LocalizedTextViewViewModelBase _subText;
		private readonly LocalizedTextViewViewModelBase _text;

		public LocalizedTextViewViewModelBase Text
		{
			get { return _text; }
		}

        public LocalizedTextViewViewModelBase SubText
		{
			get { return _subText; }
		}

		public ToolbarTextTextViewModelBase(int position, string textId, string subTextId)
		{
			Position = position;
			_text = CreateLocalizedTextViewModel(textId);
            _subText = CreateLocalizedTextViewModel(subTextId);
        }

        /// <summary>
        /// Both ids go through the TextId setters, so each text view model notifies only if its own
        /// id differs. Passing the same main id with a new sub id refreshes only the sub text.
        /// </summary>
        public void SetText(string textId, string subTextId)
        {
            _text.TextId = textId;
            _subText.TextId = subTextId;
        }

		private LocalizedTextViewViewModelBase CreateLocalizedTextViewModel(string textId)
		{
			return new LocalizedTextViewViewModelBase(textId);
		}
	}
}
