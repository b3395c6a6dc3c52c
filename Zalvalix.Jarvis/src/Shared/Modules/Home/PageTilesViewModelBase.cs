/*
 * Builds the home screen's feature tiles and keeps each tile's purchase lock in step with in-app
 * purchase state. When the view is created, stored purchase entries are loaded into
 * InAppPurchaseHelper, the tiles are built, and then their locks are refreshed. On resume the
 * billing service is pinged, and its reply rewrites the purchased items, the toolbar and the store
 * icon. The purchase-changed handler is added in SetupBinding and removed in ReleaseBinding, and
 * the device connection handler is added in OnResume and removed in OnPause. A device that reaches
 * the connected state triggers a firmware update check.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.TollbarImageItem;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Jarvis.Shared.Modules.Home
{
  /// <summary>
  /// Derived classes supply the toolbar and the reaction to purchase changes, and may override tile
  /// creation, tile refresh and the store icon.
  /// </summary>
  public abstract class PageTilesViewModelBase<TModel> : PageFirmwareUpdateViewModel<TModel>
    where TModel : PageTilesModel
  {
    #region fields

    /// <summary>
    /// Raised at the end of UpdateTiles so the view can redraw the tiles after their purchase flags
    /// change.
    /// </summary>
    public EventHandler UpdateHomeTiles;

    public EventHandler ShowStartScreen;
    public EventHandler ShowWhatsNewScreen;
    public EventHandler ShowLicenseAgreement;

    /// <summary>
    /// Used for purchase checks in tile creation, in tile refresh and when billing replies arrive.
    /// </summary>
    protected InAppPurchaseHelper
      inAppPurchaseHelper = InAppPurchaseHelper.Instance();

    /// <summary>
    /// Set by derived classes through CreateDefaultToolbar and read by AddStoreItem, so it has to
    /// exist before a store item is added.
    /// </summary>
    protected ToolbarViewModel _toolbar;

    /// <summary>
    /// The tile fields are assigned only in CreateAndSetupTiles, so UpdateTiles must not run before
    /// that method.
    /// </summary>
    protected HomeTile SketchOnPhotoTile;
    protected HomeTile SketchPlanTile;

    protected HomeTile MeasurePlanTile;

    protected HomeTile MeasureFacadeTile;

    protected HomeTile SmartRoomTile;

    protected HomeTile ExcavationTile;

    protected HomeTile Measure3DTile;

    #endregion fields

    #region properties

    public IList<HomeTile> HomeTiles { get; set; }

    #endregion properties

    #region constructor

    /// <summary>
    /// CreateDefaultToolbar runs inside this constructor, before any derived constructor body, so
    /// an override cannot rely on fields that a derived constructor sets.
    /// </summary>
    protected PageTilesViewModelBase()
    {
      CreateDefaultToolbar();
    }

    #endregion constructor

    #region methods

    public override void OnViewCreated()
    {
      base.OnViewCreated();

      // Stored purchase entries are merged into the helper only when purchases are visible in the
      // configuration and at least one entry exists.
      if (ConfigData.IsPurchaseVisible)
      {
        var functionalityEntryData = AppContext.StorePersistence?.LoadStorePersistance();
        Logger.Info("In App Purchase data: functionalityEntryData.Count "+functionalityEntryData.Count);

        if (functionalityEntryData.Count > 0)
        {
          InAppPurchaseHelper.Instance().AddItemFunctionalityData(functionalityEntryData);
        }
      }

      // The tiles must exist before UpdateTiles runs, because it writes to four of the tile
      // fields.
      CreateAndSetupTiles();

      UpdateTiles();
    }

    protected abstract void CreateDefaultToolbar();

    protected abstract void PurchasedItemsChanged(object sender, EventArgs e);

    public override void SetupBinding()
    {
      base.SetupBinding();
      // Each SetupBinding adds one handler and ReleaseBinding removes it, so the two calls must
      // stay paired or PurchasedItemsChanged runs more than once per change.
      InAppPurchaseHelper.Instance().InAppPurchaseChanged += PurchasedItemsChanged;
    }

    public override void ReleaseBinding()
    {
      InAppPurchaseHelper.Instance().InAppPurchaseChanged -= PurchasedItemsChanged;
      base.ReleaseBinding();
    }

    public override void OnResume()
    {
      base.OnResume();

      // Asks for fresh home data on every resume; the reply is handled in
      // OnInAppPurchaseHomeDataReceived.
      PingForHomeData();

      var devicesService = ActiveModule?.DevicesService;
      if (devicesService != null)
      {
        // Added here and removed in OnPause, so connection events reach this page only between
        // resume and pause.
        devicesService.ConnectionStateChanged += OnDeviceConnectionStateChanged;
      }
    }

    public override void OnPause()
    {
      base.OnPause();

      var devicesService = ActiveModule?.DevicesService;
      if (devicesService != null)
      {
        devicesService.ConnectionStateChanged -= OnDeviceConnectionStateChanged;
      }
    }

    /// <summary>
    /// Does nothing by default; derived classes can reflect hasNotification on the store icon.
    /// </summary>
    protected virtual void SetStoreToolbarIcon(bool hasNotification) {}

    public void PingForHomeData()
    {
      // When purchases are hidden no request is sent, so no reply follows and the toolbar is not
      // rebuilt.
      if (ConfigData.IsPurchaseVisible)
      {
        var receiptId = GetReceiptId();
        InAppBillingService.PingForHomeData(OnInAppPurchaseHomeDataReceived, null, receiptId, false);
      }
    }

    private void OnInAppPurchaseHomeDataReceived(HomeData data)
    {
      // A null reply or one with no items leaves the toolbar, the icon and the purchased items
      // untouched.
      if(data == null || data.Items.Length == 0)
      {
        return;
      }

      // The toolbar is rebuilt first so that the notification state is applied to the fresh
      // toolbar.
      CreateDefaultToolbar();
      SetStoreToolbarIcon(data.HasNotification);

      // HasNewPurchase is computed from the full item list, before the hold and pause filtering
      // below.
      inAppPurchaseHelper.HasNewPurchase = inAppPurchaseHelper.ContainDeferentItem(data.Items);

      int[] dataItems;
      // An account on hold or paused is treated as owning nothing, so items {3, 7} with
      // AccountHold true still pass an empty array to UpdatePurchasedItems.
      if (data.AccountHold || data.AccountPaused)
        dataItems = new int[0];
      else
        dataItems = data.Items;
      
      inAppPurchaseHelper.UpdatePurchasedItems(dataItems);

      // The app context fetches the user's purchases again only when HasNewPurchase was set.
      if (inAppPurchaseHelper.HasNewPurchase)
        AppContext.GetMyPurchases();
    }

    protected virtual void UpdateTiles()
    {
      // All four paid tiles are gated by this one functionality, so a single purchase unlocks all
      // of them.
      const FunctionalityEnum lockedItemProfessional = FunctionalityEnum.P2PMeasure;

      // EnabledPurchase is true while the item is not purchased, which means the tile still offers
      // a purchase.
      MeasurePlanTile.EnabledPurchase    = !inAppPurchaseHelper.IsItemPurchised(lockedItemProfessional);
      MeasureFacadeTile.EnabledPurchase  = !inAppPurchaseHelper.IsItemPurchised(lockedItemProfessional);
      ExcavationTile.EnabledPurchase     = !inAppPurchaseHelper.IsItemPurchised(lockedItemProfessional);
      Measure3DTile.EnabledPurchase      = !inAppPurchaseHelper.IsItemPurchised(lockedItemProfessional);

      UpdateHomeTiles?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Maps each sketch type to a localization key. An unmapped type falls back to its enum name,
    /// which is then used as the lookup key.
    /// </summary>
    protected string GetTextIdOnSketchType(SketchType sketchType)
    {
      switch (sketchType)
      {
        case SketchType.SketchOnPhoto:
          return "home.sketch_on_photo";
        case SketchType.SketchOnPlan:
          return "home.sketch_on_grid";
        case SketchType.Facade:
          return "home.measure_facade";
        case SketchType.Plan:
          return "home.measure_plan";
        case SketchType.Measure3D:
          return "home.measure3d";
        case SketchType.SmartRoom:
          return "home.smart_room";
        case SketchType.Excavation:
          return "home.excavation";
        default:
          return sketchType.ToString();
      }
    }

    /// <summary>
    /// Returns an image id for each sketch type, and unmapped types get the info icon.
    /// </summary>
    protected int GetImageResourceOnSketchType(SketchType type)
    {
      switch (type)
      {
        case SketchType.SketchOnPhoto:
          return GetImageId("ic_sketch_photo");
        case SketchType.SketchOnPlan:
          return GetImageId("ic_sketch_on_grid");
        case SketchType.Facade:
          return GetImageId("ic_measure_facade_large");
        case SketchType.Plan:
          return GetImageId("ic_measure_plan_large");
        case SketchType.Measure3D:
          return GetImageId("ic_measure_3d_large");
        case SketchType.SmartRoom:
          return GetImageId("ic_smart_room");
        case SketchType.Excavation:
          return GetImageId("p2p_measure_excavation");
        default:
          return GetImageId("ic_info");
      }
    }

    protected void AddStoreItem(int imageId)
    {
      // The store item is added only while the top toolbar has no right-hand items, so repeated
      // calls after one toolbar build add at most one item.
      if(_toolbar.GetRightItems(EToolbarLocation.Top).Count == 0)
      _toolbar.AddRightItem(new ToolbarImageItemViewModel(1, imageId)
      {
        Action = () =>
        {
          // A tap logs an analytics event before it opens the in-app purchase page.
          SendFirebaseEventWithLocationInApp("Toolbar_InAppPurchases");
          AppContext.TryActivateModulePage(typeof(ModuleInAppPurchaseModel), typeof(PageInAppPurchaseModel), new ActivationArgs());
        }
      });
    }

    protected virtual void CreateAndSetupTiles()
    {
      // Starts HomeTiles as an empty list; this method fills only the tile fields and adds none of
      // them to the list.
      HomeTiles = new List<HomeTile>();
      
      // Free tiles have IsFreeItem true and EnabledPurchase false, and UpdateTiles does not change
      // them.
      SketchOnPhotoTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.SketchOnPhoto)),
        TextId             = GetTextIdOnSketchType(SketchType.SketchOnPhoto),
        EnabledPurchase    = false,
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageSketchOnPhotoModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.SketchOnPhoto),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.SketchOnPhoto); },
        Args               = new ActivateNewSketchArgs(),
        IsFreeItem         = true
      };
      SketchPlanTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.SketchOnPlan)),
        TextId             = GetTextIdOnSketchType(SketchType.SketchOnPlan),
        EnabledPurchase    = false,
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageSketchOnPlanModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.SketchOnPlan),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.SketchOnPlan); },
        Args               = new ActivateNewSketchArgs(),
        IsFreeItem         = true
      };
      // Paid tiles start with the same EnabledPurchase check that UpdateTiles repeats, and they
      // use ActivateNewP2PArgs instead of the sketch args.
      MeasurePlanTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.Plan)),
        TextId             = GetTextIdOnSketchType(SketchType.Plan),
        EnabledPurchase    = !inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure),
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageJarvisP2PModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.Plan),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.Plan); },
        Args               = new ActivateNewP2PArgs(),
        IsFreeItem         = false
      };

      // Uses the same page type as the measure plan tile; only the sketch type passed to
      // LoadNewSketchAndDoc tells the two apart.
      MeasureFacadeTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.Facade)),
        TextId             = GetTextIdOnSketchType(SketchType.Facade),
        EnabledPurchase    = !inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure),
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageJarvisP2PModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.Facade),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.Facade); },
        Args               = new ActivateNewP2PArgs(),
        IsFreeItem         = false
      };

      SmartRoomTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.SmartRoom)),
        TextId             = GetTextIdOnSketchType(SketchType.SmartRoom),
        EnabledPurchase    = false,
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageSmartRoomModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.SmartRoom),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.SmartRoom); },
        Args               = new ActivateNewSketchArgs(),
        IsFreeItem         = true
      };

      ExcavationTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.Excavation)),
        TextId             = GetTextIdOnSketchType(SketchType.Excavation),
        EnabledPurchase    = !inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure),
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageExcavationModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.Excavation),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.Excavation); },
        Args               = new ActivateNewP2PArgs(),
        IsFreeItem         = false
      };

      Measure3DTile = new HomeTile
      {
        Text               = TextLocalization.GetLocalizedText(GetTextIdOnSketchType(SketchType.Measure3D)),
        TextId             = GetTextIdOnSketchType(SketchType.Measure3D),
        EnabledPurchase    = !inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure),
        ModuleType         = typeof(ModuleJarvisSketchModel),
        PageType           = typeof(PageSketchP2PMeasure3DModel),
        ImageResource      = GetImageResourceOnSketchType(SketchType.Measure3D),
        LoadPageAction     = () => { ActiveModule.LoadNewSketchAndDoc(SketchType.Measure3D); },
        Args               = new ActivateNewP2PArgs(),
        IsFreeItem         = false
      };
    }

    private void OnDeviceConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
    {
      // A null device is skipped by the null-conditional check, and any state other than connected
      // is ignored.
      if (args.Device?.ConnectionState == (int)DeviceConnectionState.Connected)
      {
        CheckForFirmwareUpdates(args.Device);
      }
    }

    #endregion methods
  }
}
