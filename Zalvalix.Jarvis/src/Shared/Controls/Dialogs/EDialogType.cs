/*
 * Dialog presentation modes: Popup, FullScreen and FullScreenWidthPadding.
 */
namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public enum EDialogType
    {
        Popup,
        FullScreen,
        FullScreenWidthPadding
    }
}
