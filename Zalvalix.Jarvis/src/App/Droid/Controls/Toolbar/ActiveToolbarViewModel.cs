/*
 * Android binding of the shared active-toolbar view model: it fixes the generic item types to the
 * Droid toolbar classes and never hands out a null toolbar.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar
{
    public class ActiveToolbarViewModel : ActiveToolbarViewModelBase<IToolbarItemViewModelBase,
            ToolbarViewModel, ToolbarImageTextItemViewModel,
            ImageViewViewModel, LocalizedTextViewViewModelBase>
    {
        public override ToolbarViewModel Toolbar
        {
            // Falls back to the shared Empty toolbar when no active one is set, so binding code
            // can read Toolbar without a null check.
            get { return _activeToolbarViewModel != null ? _activeToolbarViewModel : ToolbarViewModel.Empty; }
        }
    }
}
