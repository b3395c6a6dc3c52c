namespace Zalvalix.Jarvis.App.Droid
{
    /// <summary>
    /// Names shared by the screens: a dialog's name is both its fragment tag and its key in
    /// DistoApplication.DialogViewModels.
    /// </summary>
    public static class Constants
    {
        public static class Dialogs
        {
            public const string DialogYesNo = "dialog.yes_no";
        }
    }
}
