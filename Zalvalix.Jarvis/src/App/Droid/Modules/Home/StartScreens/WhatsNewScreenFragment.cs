namespace Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens
{
    /// <summary>
    /// The what's new pages after an update: the start screen pager bound to its own view model.
    /// </summary>
    public class WhatsNewScreenFragment : StartScreenFragment<WhatsNewScreenViewModel>
    {
    }
}
