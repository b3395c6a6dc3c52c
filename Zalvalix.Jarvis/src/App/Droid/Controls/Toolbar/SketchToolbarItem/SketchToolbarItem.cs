/*
 * A tappable toolbar entry that inflates its own layout, shows a title and icon taken from XML
 * attributes, and then mirrors a SketchToolbarItemViewModelBase. SetViewModel copies the model's
 * enabled, visibility, selected and text state onto the view and subscribes to the model's change
 * events and the application's language event. Each handler re-reads the model and applies the
 * value on the current activity's UI thread. Clicks are wired only once a model is set, and every
 * subscription is dropped again in OnDetachedFromWindow.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using System;
using FrameLayout = Android.Widget.FrameLayout;
using ResourceConstant = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem
{
	public class SketchToolbarItem : FrameLayout
	{
		private SketchToolbarItemViewModelBase _viewModel;

		private TextView _textView;

		private ITextLocalization _textlocalization;

		public SketchToolbarItem(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			View view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(ResourceConstant.Layout.SketchToolbarItem, this);

			// The TypedArray from ObtainStyledAttributes has to be recycled, so the finally block
			// runs Recycle even when a title or icon lookup throws.
			var array = context.Theme.ObtainStyledAttributes(attrs, ResourceConstant.Styleable.SketchToolbarItem, 0, 0);
			try
			{
				_textView = view.FindViewById<TextView>(ResourceConstant.Id.sketch_toolbar_item_title);
				_textView.Text = array.GetText(ResourceConstant.Styleable.SketchToolbarItem_itemName);

				var imageView = view.FindViewById<ImageView>(ResourceConstant.Id.sketch_toolbar_item_image);
				imageView.SetImageDrawable(array.GetDrawable(ResourceConstant.Styleable.SketchToolbarItem_iconImage));

			}
			catch (Exception)
			{
				// Error occured with initialization
			}
			finally
			{
				array.Recycle();
			}

			// Marking the frame clickable lets it receive taps, but OnClick is only attached later
			// by SetupBinding.
			Clickable = true;
		}

		public void SetViewModel(SketchToolbarItemViewModelBase viewModel)
		{
			_viewModel = viewModel;
			Enabled = _viewModel.Enabled;
			Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
			Selected = _viewModel.Selected;
			// The model's text replaces the itemName title that the constructor read from XML.
			_textView.Text = _viewModel.Text;
			var application = (DistoApplication)Application.Context;
			// The localization instance is kept in a field so that ReleaseBinding unsubscribes
			// from the same object it subscribed to.
			_textlocalization = application.TextLocalization;

			SetupBinding();
		}

		protected override void OnDetachedFromWindow()
		{
			ReleaseBinding();

			base.OnDetachedFromWindow();
		}

		private void OnClick(object sender, EventArgs e)
		{
			if (_viewModel != null && _viewModel.Action != null)
			{
				_viewModel.Action(this);
			}
		}

		private void OnEnabledChanged(object sender, EventArgs e)
		{
			// Model events may be raised off the UI thread, so the view is changed through
			// RunOnUiThread; if no activity is found, the update is dropped.
			ViewHelper.GetActivity()?.RunOnUiThread(() => Enabled = _viewModel.Enabled);
		}

		private void OnVisibilityChanged(object sender, EventArgs e)
		{
			ViewHelper.GetActivity()?.RunOnUiThread(() => Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility));
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			ViewHelper.GetActivity()?.RunOnUiThread(() => Selected = _viewModel.Selected);
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			// This handler also serves LanguageChanged, so a language switch re-reads the model's
			// Text.
			ViewHelper.GetActivity()?.RunOnUiThread(() => _textView.Text = _viewModel.Text);
		}

		private void SetupBinding()
		{
			Click += OnClick;
			_viewModel.EnabledChanged += OnEnabledChanged;
			_viewModel.VisibilityChanged += OnVisibilityChanged;
			_viewModel.SelectionChanged += OnSelectionChanged;
			_viewModel.TextChanged += OnTextChanged;
			_textlocalization.LanguageChanged += OnTextChanged;
		}

		private void ReleaseBinding()
		{
			// This guard makes detaching a view that never received a model a no-op.
			if (_viewModel != null)
			{
				Click -= OnClick;
				_viewModel.EnabledChanged -= OnEnabledChanged;
				_viewModel.VisibilityChanged -= OnVisibilityChanged;
				_viewModel.SelectionChanged -= OnSelectionChanged;
				_viewModel.TextChanged -= OnTextChanged;
				_textlocalization.LanguageChanged -= OnTextChanged;
			}
		}
	}
}
