/*
 * An Android toolbar view model that binds the shared base to this platform's item types. Its menu
 * button is an image-text item at position 0 with the "menu" text id and menu icon, whose Action
 * calls CloseMenu.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using ResourceConstant = _Microsoft.Android.Resource.Designer.ResourceConstant;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar
{
	public class ToolbarViewModel : ToolbarViewModelBase<IToolbarItemViewModelBase, ToolbarImageTextItemViewModel, ImageViewViewModel, LocalizedTextViewViewModelBase>
	{
		protected override ToolbarImageTextItemViewModel GetMenuButtonItem()
		{
			return new ToolbarImageTextItemViewModel(
				0, 
				"menu", 
				ResourceConstant.Drawable.icon_menu) { Action = CloseMenu };
		}

		/// <summary>
		/// A single shared instance that callers can use when no specific toolbar is configured.
		/// </summary>
		public static readonly ToolbarViewModel Empty = new ToolbarViewModel();
	}
}
