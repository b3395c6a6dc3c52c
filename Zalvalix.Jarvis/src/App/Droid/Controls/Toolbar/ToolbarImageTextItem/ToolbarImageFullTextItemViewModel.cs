/*
 * A concrete image-and-text toolbar item model that fills in the base class's two factory hooks.
 * The image model gets the given drawable resource id, and the text model is built from the text
 * id. The constructor passes all three values straight to the base.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem
{
	public class ToolbarImageFullTextItemViewModel : ToolbarImageTextItemViewModelBase<ImageViewViewModel, LocalizedTextViewViewModelBase>
	{
		public ToolbarImageFullTextItemViewModel(int position, string textId, int resourceId) : base(position, textId, resourceId)
		{
		}

		protected override ImageViewViewModel CreateImageViewViewModel(int resourceId)
		{
			return new ImageViewViewModel
			{
				ResourceId = resourceId,
			};
		}

		protected override LocalizedTextViewViewModelBase CreateLocalizedTextViewViewModel(string textId)
		{
			return new LocalizedTextViewViewModelBase(textId);
		}
	}
}
