using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	/// <summary>
	/// Base class for the sketch toolbar items (Tool button or context menu entries).
	/// </summary>
	public class SketchToolbarItemViewModelBase : ButtonViewModelBase
	{
		//this button/button context menu group shall display that the button is selected
		private bool _selected;
		private string _textId;

		public event EventHandler SelectionChanged;
		public event EventHandler TextChanged;

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// Equal values raise no event, so redundant sets cause no redraw.
				if (_selected != value)
				{
					_selected = value;
					NotifySelctionChanged();
				}
			}
		}

		public string Text
		{
			get
			{
				// Looked up on every read; nothing is cached.
				return TextLocalization.GetLocalizedText(_textId);
			}
		}

		public string TextId
		{
			set
			{
				if (_textId != value)
				{
					// Assigned before notifying, so TextChanged handlers read the new Text.
					_textId = value;
					NotifyTextChanged();
				}
			}
		}

		private void NotifyTextChanged()
		{
			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		private void NotifySelctionChanged()
		{
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
