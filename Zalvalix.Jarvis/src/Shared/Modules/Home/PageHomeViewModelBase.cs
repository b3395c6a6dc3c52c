using System;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Home;

namespace Zalvalix.Jarvis.Shared.Modules.Home
{
  /// <summary>
  /// Base view model for the home page: the tiles the configuration shows, the store button, and
  /// the start and what's new screens, each presented once until the user's settings ask for it
  /// again.
  /// </summary>
  public abstract class PageHomeViewModelBase : PageTilesViewModelBase<PageJarvisHomeModel>
  {
    #region properties

    /// <summary>
    /// The stored "start screen presented" flag.
    /// </summary>
    protected abstract bool IsStartScreenNeedToBePresented { get; }

    /// <summary>
    /// The stored "what's new screen presented" flag.
    /// </summary>
    protected abstract bool IsWhatsNewScreenNeedToBePresented { get; }

    /// <summary>
    /// True once the start screen was presented in this run of the app.
    /// </summary>
    protected abstract bool ShouldShowStartScreen { get; }

    /// <summary>
    /// True once the what's new screen was presented in this run of the app.
    /// </summary>
    protected abstract bool ShouldShowWhatsNewScreen { get; }

    protected abstract bool IsLicenseAgreemendAccepted { get; }

    /// <summary>
    /// The user's setting to see the start screen again.
    /// </summary>
    protected bool IsStartScreenOn => Model.IsStartScreenOn;

    /// <summary>
    /// The user's setting to see the what's new screen again.
    /// </summary>
    protected bool IsWhatsNewScreenOn => Model.IsWhatsNewScreenOn;

    #endregion properties

    #region methods

    protected abstract void SaveStartScreenState();

    protected abstract void SaveWhatsNewScreenState();

    protected abstract void SaveLicenseAgreemendState();

    /// <summary>
    /// Presents the start screen when it is enabled and was neither presented before nor in this
    /// run; otherwise the what's new screen under the same rule.
    /// </summary>
    public void CheckForStartScreen()
    {
      if (ConfigData.EnableStartScreens && !IsStartScreenNeedToBePresented && !ShouldShowStartScreen)
      {
        SaveStartScreenState();
        ShowStartScreen?.Invoke(this, EventArgs.Empty);
      }
      else if (ConfigData.EnableWhatsNewScreens && !IsWhatsNewScreenNeedToBePresented && !ShouldShowWhatsNewScreen)
      {
        SaveWhatsNewScreenState();
        ShowWhatsNewScreen?.Invoke(this, EventArgs.Empty);
      }
    }

    protected override void CreateDefaultToolbar()
    {
      _toolbar = new ToolbarViewModel();
      _toolbar.AddLeftItem(new ToolbarTextItemViewModelBase(1, "menu.home"));
      Toolbar.SetViewModel(_toolbar);
    }

    protected override void SetStoreToolbarIcon(bool hasNotification)
    {
      if (ConfigData.IsPurchaseVisible)
      {
        AddStoreItem(GetImageId("shopping_side_menu_ic"));
        Toolbar.SetViewModel(_toolbar);
      }
    }

    /// <summary>
    /// The home page lists every tile the configuration shows.
    /// </summary>
    protected override void CreateAndSetupTiles()
    {
      base.CreateAndSetupTiles();

      if (ConfigData.IsSketchOnPhotoVisible) HomeTiles.Add(SketchOnPhotoTile);
      if (ConfigData.IsSketchPlanVisible) HomeTiles.Add(SketchPlanTile);
      if (ConfigData.IsMeasurePlanVisible) HomeTiles.Add(MeasurePlanTile);
      if (ConfigData.IsMeasureFacadeVisible) HomeTiles.Add(MeasureFacadeTile);
      if (ConfigData.IsSmartRoomVisible) HomeTiles.Add(SmartRoomTile);
      if (ConfigData.IsExcavationVisible) HomeTiles.Add(ExcavationTile);
      if (ConfigData.IsMeasure3DVisible) HomeTiles.Add(Measure3DTile);
    }

    #endregion methods
  }
}
