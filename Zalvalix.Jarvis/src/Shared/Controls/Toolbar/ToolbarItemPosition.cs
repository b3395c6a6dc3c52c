namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    /// <summary>
    /// Positions of single toolbar items: left before right.
    /// </summary>
    public static class ToolbarItemPosition
    {
        public const int Left = 0;
        public const int Right = 1;
    }
}
