/*
 * Names the popup and full-screen dialog layouts, with or without padding.
 */
namespace Zalvalix.Common.Droid.ViewModels
{
    public enum EDialogType
    {
        Popup,
        FullScreen,
        PopupWithPadding,
        FullScreenWidthPadding
    }
}
