/*
 * Builds the page that offers each kind of new sketch as a tile and handles going back from it.
 * After the base has set up its tiles, each tile is wired to load its sketch type with the model's
 * activation arguments. Only the tiles enabled in ConfigData are added to HomeTiles, in a fixed
 * order. A change in purchases triggers UpdateTiles, and both the toolbar's back item and the back
 * button go to the page the user came from.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class PageNewSketchTilesViewModelBase : PageTilesViewModelBase<PageNewSketchTilesModel>
    {
        public PageNewSketchTilesViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

        public ActivateSketchArgs ActivateSketchArgs => Model.ActivateSketchArgs;
        public string TitleText => AppContext.TextLocalization.GetLocalizedText("sketch.overview.description");

        protected override void CreateDefaultToolbar()
        {
            // A new toolbar with one left back item; its image id comes from GetImageId, and
            // tapping it runs NavigateBack.
            _toolbar = new Jarvis.App.Droid.Controls.Toolbar.ToolbarViewModel();
            _toolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1, "work_manager.back",
                GetImageId("ic_left"))
            { Action = NavigateBack });
            Toolbar.SetViewModel(_toolbar);
        }

        protected override void CreateAndSetupTiles()
        {
            base.CreateAndSetupTiles();
            // Each lambda reads ActivateSketchArgs when the tile is tapped, so it uses the model's
            // arguments at that moment, not at setup.
            SketchOnPhotoTile.LoadPageAction = () => ActivateSketchPage(SketchType.SketchOnPhoto, ActivateSketchArgs);
            SketchPlanTile.LoadPageAction = () => ActivateSketchPage(SketchType.SketchOnPlan, ActivateSketchArgs);
            MeasurePlanTile.LoadPageAction = () => ActivateSketchPage(SketchType.Plan, ActivateSketchArgs);
            MeasureFacadeTile.LoadPageAction = () => ActivateSketchPage(SketchType.Facade, ActivateSketchArgs);
            Measure3DTile.LoadPageAction = () => ActivateSketchPage(SketchType.Measure3D, ActivateSketchArgs);
            ExcavationTile.LoadPageAction = () => ActivateSketchPage(SketchType.Excavation, ActivateSketchArgs);
            SmartRoomTile.LoadPageAction = () => ActivateSketchPage(SketchType.SmartRoom, ActivateSketchArgs);

            // Sketch-on-photo needs two conditions: the page must have been opened from the work
            // manager project page, and the config must show it; every other tile depends on its
            // config flag alone, and the order of these adds is the order in HomeTiles.
            if (Model.LastPageType == typeof(PageWorkManagerProjectModel) && ConfigData.IsSketchOnPhotoVisible)
            {
                HomeTiles.Add(SketchOnPhotoTile);
            }

            if (ConfigData.IsSketchPlanVisible)
            {
                HomeTiles.Add(SketchPlanTile);
            }

            if (ConfigData.IsMeasurePlanVisible)
            {
                HomeTiles.Add(MeasurePlanTile);
            }

            if (ConfigData.IsMeasureFacadeVisible)
            {
                HomeTiles.Add(MeasureFacadeTile);
            }

            if (ConfigData.IsMeasure3DVisible)
            {
                HomeTiles.Add(Measure3DTile);
            }

            if (ConfigData.IsExcavationVisible)
            {
                HomeTiles.Add(ExcavationTile);
            }

            if (ConfigData.IsSmartRoomVisible)
            {
                HomeTiles.Add(SmartRoomTile);
            }

        }

        void ActivateSketchPage(SketchType type, ActivateSketchArgs args)
        {
            // Clears ModuleOnboardingsAlreadyShown before each load, so the flag is false whenever
            // a new sketch starts loading.
            ModuleOnboardingsAlreadyShown = false;
            ActiveModule.LoadNewSketchAndDoc(type, args);
        }

        protected override void UpdateTiles()
        {
            base.UpdateTiles();
        }

        /// <summary>
        /// Any purchase change rebuilds the tiles through UpdateTiles, which only calls the base.
        /// </summary>
        protected override void PurchasedItemsChanged(object sender, EventArgs e)
        {
            UpdateTiles();
        }

        /// <summary>
        /// Returns true so the caller treats the press as handled; the default back action passed
        /// in is never run here.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            NavigateBack();
            return true;
        }

        void NavigateBack()
        {
            // Goes back to the project page when that is where the user came from; any other
            // origin, including a null LastPageType, goes to the sketches list.
            Type lastPage = Model.LastPageType == typeof(PageWorkManagerProjectModel) ? Model.LastPageType : typeof(PageJarvisWorkManagerSketchesListModel);
            AppContext.TryActivatePage(lastPage, DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty, true);
        }
    }
}
