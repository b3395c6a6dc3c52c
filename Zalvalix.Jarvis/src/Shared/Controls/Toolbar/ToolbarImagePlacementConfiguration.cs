using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem
{
    /// <summary>
    /// Positions of an image-and-text toolbar item by the side its image sits on.
    /// </summary>
    public static class ToolbarImagePlacementConfiguration
    {
        public const int IMAGE_ON_THE_LEFT = ToolbarItemPosition.Left;
    }
}
