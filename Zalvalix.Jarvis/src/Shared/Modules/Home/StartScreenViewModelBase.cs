/*
 * Builds the fixed sequence of onboarding start screens and chooses the bottom button label from
 * the current step. The constructor creates the list and fills it with six screens, each with a
 * title key, a description key and an image that the derived class supplies for its position.
 * SkipButtonTitle compares CurrentStep with the last index to switch between skip and done.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Modules.Home
{
  public abstract class StartScreenViewModelBase : PageViewModel
  {
    #region properties

    public IList<StartScreen> StartScreenOnboardings { get; protected set; }
    public int CurrentStep { get; set; }

    public string SkipButtonTitle
    {
      get
      {
        // With six screens the last index is 5, so CurrentStep 5 shows the done text and every
        // other value, even one out of range, shows skip.
        return AppContext.TextLocalization.GetLocalizedText(CurrentStep == StartScreenOnboardings.Count - 1
          ? "onboarding.start_screen.done"
          : "onboarding.start_screen.skip");
      }
    }
    #endregion properties

    #region constructor

    public StartScreenViewModelBase()
    {
      StartScreenOnboardings = new List<StartScreen>();
      // CreateStartScreen runs inside the base constructor, so GetImageResourceStartScreen
      // overrides execute before any derived constructor body and cannot depend on its state.
      CreateStartScreen();
    }
    
    #endregion constructor

    #region methods
    /// <summary>
    /// The order in which screens are added sets the step order, and flags mark the first and last
    /// screens.
    /// </summary>
    protected virtual void CreateStartScreen()
    {
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.more_than_tool",
        Image        = GetImageResourceStartScreen(0),
        DescriptionId = "onboarding.start_screen.more_than_tool.desc",
        IsFirstStartScreen = true
      });
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.powerful_creation",
        Image        = GetImageResourceStartScreen(1),
        DescriptionId = "onboarding.start_screen.powerful_creation.desc"
      });
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.smart_room",
        Image        = GetImageResourceStartScreen(2),
        DescriptionId = "onboarding.start_screen.smart_room.desc",
      });
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.measure_plan_facade",
        Image        = GetImageResourceStartScreen(3),
        DescriptionId = "onboarding.start_screen.measure_plan_facade.desc",
      });
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.cad_export",
        Image        = GetImageResourceStartScreen(4),
        DescriptionId = "onboarding.start_screen.cad_export.desc",
      });
      StartScreenOnboardings.Add(new StartScreen()
      {
        TitleId      = "onboarding.start_screen.free_trial",
        Image        = GetImageResourceStartScreen(5),
        DescriptionId = "onboarding.start_screen.free_trial.desc",
        IsLastStartScreen = true
      });
    }

    /// <summary>
    /// Called with positions 0 through 5, one for each screen in list order.
    /// </summary>
    protected abstract int GetImageResourceStartScreen(int position);

    #endregion methods
  }
}
