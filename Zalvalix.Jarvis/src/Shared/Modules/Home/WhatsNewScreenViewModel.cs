namespace Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens
{
  /// <summary>
  /// View model of the what's new pages, shown after an update; it pages like the start screen.
  /// </summary>
  public class WhatsNewScreenViewModel : StartScreenViewModel
  {
  }
}
