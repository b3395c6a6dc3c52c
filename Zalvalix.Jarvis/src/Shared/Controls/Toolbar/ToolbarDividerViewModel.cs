/*
 * Adds no members to the base toolbar item; only its type distinguishes it.
 */
namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public class ToolbarDividerViewModel : ToolbarItemViewModelBase
    {
        public ToolbarDividerViewModel()
        {
        }
    }
}
