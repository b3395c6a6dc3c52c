/*
 * Toolbar item showing one text. Created from a position alone, it holds a plain text view model
 * whose content is set later; created with a text id, it holds a localized one. The choice is
 * fixed once the item is constructed.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	public class ToolbarTextItemViewModelBase : ToolbarItemViewModelBase
    {
		private readonly CustomTextViewModelBase _text;

		public CustomTextViewModelBase Text
		{
			get { return _text; }
		}

		public ToolbarTextItemViewModelBase(int position)
		{
			Position = position;
			_text = CreateTextViewModel();
		}

		public ToolbarTextItemViewModelBase(int position, string textId)
		{
			Position = position;
			_text = CreateLocalizedTextViewModel(textId);
		}

		private LocalizedTextViewViewModelBase CreateLocalizedTextViewModel(string textId)
		{
			return new LocalizedTextViewViewModelBase(textId);
		}

		private TextViewViewModelBase CreateTextViewModel()
		{
			return new TextViewViewModelBase();
		}
	}
}
