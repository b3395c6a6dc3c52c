/*
 * Text view model bound to a localization id: Text is looked up anew on every read, and changing
 * TextId calls NotifyTextSourceChanged only when the id actually differs.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	public class LocalizedTextViewViewModelBase : CustomTextViewModelBase
	{
		private string _textId;
		public LocalizedTextViewViewModelBase(string textId)
		{
			_textId = textId;
		}

		public virtual string Text
		{
			get
			{
				return TextLocalization.GetLocalizedText(_textId);
			}
		}

		public virtual string TextId
		{
			get { return _textId; }
			set
			{
				if (_textId != value)
				{
					_textId = value;
					NotifyTextSourceChanged();
				}
			}
		}

		public override string GetText()
		{
			return Text;
		}
	}
}
