using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Home;

namespace Zalvalix.Jarvis.Shared.Modules.Home
{
  /// <summary>
  /// View model for the point-to-point page: the measure plan, facade and excavation tiles the
  /// configuration shows, locked until the professional add-on is bought.
  /// </summary>
  public class PageP2PTilesViewModelBase : PageTilesViewModelBase<PageP2PTilesModel>
  {
    #region methods

    protected override void CreateDefaultToolbar()
    {
      _toolbar = new ToolbarViewModel();
      _toolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.home", GetImageId("ic_left"))
      {
        Action = ShowHome
      });
      _toolbar.AddLeftItem(new ToolbarTextItemViewModelBase(1, "menu.p2p"));
      Toolbar.SetViewModel(_toolbar);
    }

    protected override void PurchasedItemsChanged(object sender, EventArgs e)
    {
      // Purchase changes can come from a background thread; tiles are updated on the UI thread.
      AppContext?.ActiveActivity?.RunOnUiThread(() => UpdateTiles());
    }

    protected override void CreateAndSetupTiles()
    {
      base.CreateAndSetupTiles();

      if (ConfigData.IsMeasurePlanVisible) HomeTiles.Add(MeasurePlanTile);
      if (ConfigData.IsMeasureFacadeVisible) HomeTiles.Add(MeasureFacadeTile);
      if (ConfigData.IsExcavationVisible) HomeTiles.Add(ExcavationTile);
    }

    private void ShowHome()
    {
      AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ActivationArgs.Empty);
    }

    #endregion methods
  }
}
