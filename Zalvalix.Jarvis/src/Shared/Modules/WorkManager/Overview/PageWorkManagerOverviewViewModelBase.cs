/*
 * View model for a work manager overview page that shows category tiles and a list of recently
 * opened items. Category tiles are built once in the constructor, and some appear only when
 * ConfigData flags allow them. The recent tiles are rebuilt whenever the model raises
 * RecentsChanged, which is subscribed in SetupBinding and removed in ReleaseBinding. Each tile
 * holds a delegate that navigates through AppContext to a page picked by list type or sketch type.
 * Category tiles also raise WorkManagerFolderSelected and set the model's list filter before they
 * navigate.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Service.AppController.Modules.RealityCapture;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using ToolbarImageTextItem = Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview.Categories;
using Zalvalix.Jarvis.Shared.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvatia.Framework.Droid;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview
{
    public class PageWorkManagerOverviewViewModelBase : PageViewModel<IPageWorkManagerOverviewModel>
    {
        /// <summary>
        /// Static, so all instances share one list; it is filled once by the static constructor.
        /// </summary>
        public static readonly IList<string> Permissions = new List<string>();

        /// <summary>
        /// Runs before the type is first used, so Permissions is already populated when any caller
        /// reads it.
        /// </summary>
        static PageWorkManagerOverviewViewModelBase()
        {
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }


        /// <summary>
        /// Carries a folder key such as "Folder_Projects", raised by the category actions before
        /// the model filter is set and the page is activated.
        /// </summary>
        public event EventHandler<string> WorkManagerFolderSelected;

        /// <summary>
        /// The category tiles collection.
        /// </summary>
        protected IList<WorkManagerCategoryTile> _categoryTiles;

        /// <summary>
        /// Gets the tiles bound to the page controller.
        /// </summary>
        public IList<WorkManagerCategoryTile> CategoryTiles
        {
            get { return _categoryTiles; }
            // Unlike Items, assigning here raises no change event.
            set
            {
                _categoryTiles = value;
            }
        }

        /// <summary>
        /// Recent tiles; SetTiles replaces the whole list rather than editing it in place.
        /// </summary>
        private IList<WorkManagerListTile> _items;
        private ToolbarViewModel _toolbar;
        private ToolbarImageTextItem.ToolbarImageTextItemViewModel _homeBtnVm;

        /// <summary>
        /// Gets the tiles bound to the page progress items list.
        /// </summary>
        public IList<WorkManagerListTile> Items
        {
            get
            {
                return _items;
            }
            // Only a different list instance raises ItemsChanged, since the check is reference
            // equality; because SetTiles always builds a new list, every recents update notifies
            // even when the contents are unchanged.
            private set
            {
                // Ignore equal values
                if (_items == value)
                { return; }

                _items = value;
                NotifyItemsChanged();
            }
        }

        public PageWorkManagerOverviewViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
            _toolbar = new ToolbarViewModel();
            _items = new List<WorkManagerListTile>();
            _categoryTiles = new List<WorkManagerCategoryTile>();


            // Category tiles reflect ConfigData as it is at construction; nothing here rebuilds
            // them later.
            UpdateCategories();
        }

        public override void OnResume()
        {
            base.OnResume();
            // OnResume runs on every resume, so the null check keeps the home button from being
            // added to the toolbar again each time; the toolbar view model itself is reattached on
            // every resume.
            if (_homeBtnVm == null)
            {
                _homeBtnVm = new ToolbarImageTextItem.ToolbarImageTextItemViewModel(ToolbarImageTextItem.ToolbarImagePlacementConfiguration.IMAGE_ON_THE_LEFT, "work_manager.home", GetImageId("ic_left"))
                {
                    Action = ShowHome
                };

                _toolbar.AddLeftItem(_homeBtnVm);
            }

            Toolbar.SetViewModel(_toolbar);
        }

        protected void DeleteTempSketchOnPhoto()
        {
            BitmapUtil.DeleteTempSketchFoto();
        }

        /// <inheritdoc/>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            // Back always goes to the home page, the same target as the toolbar home button;
            // returning true marks the press as handled, and defaultBackPressAction is not
            // invoked.
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ActivationArgs.Empty);

            return true;
        }

        public string NoRecentsAvailableTxt
        {
            get
            {
                return TextLocalization.GetLocalizedText("work_manager.no_recents_available");
            }
        }
        public string RecentsTitle
        {
            get
            {
                return TextLocalization.GetLocalizedText("work_manager.recently_opened");
            }
        }

        public string CategoriesTitle
        {
            get
            {
                return TextLocalization.GetLocalizedText("work_manager.categories");
            }
        }

        /// <summary>
        /// New recents reach Items only through the RecentsChanged subscription made in
        /// SetupBinding.
        /// </summary>
        public void UpdateRecents()
        {
            Model.UpdateRecents();
        }

        /// <summary>
        /// Notifies that the items have changed.
        /// </summary>
        private void NotifyItemsChanged()
        {
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the items changed.
        /// </summary>
        public event EventHandler ItemsChanged;

        /// <summary>
        /// Handles the recents changed event.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The event parameters.</param>
        private void OnRecentsChanged(object sender, EventArgs e)
        {
            // SetTiles runs on a thread pool task, so the Items setter and ItemsChanged handlers
            // run off the thread that raised RecentsChanged; handlers that touch views must switch
            // threads themselves.
            Task.Factory.StartNew(() =>
            {
                SetTiles(this.Model.Recents);
            });
        }

        private void NotifyFolderSelected(string folderType)
        {
            WorkManagerFolderSelected?.Invoke(this, folderType);
        }

        /// <summary>
        /// Sets the new recent tiles.
        /// </summary>
        /// <param name="listItems">The recent items.</param>
        private void SetTiles(IList<WorkManagerListItem> listItems)
        {

            // Tiles keep the input order; for example, named items of type Project, AllList and
            // SketchOnPhoto give two tiles, one opening the project and one opening the sketch.
            List<WorkManagerListTile> listOfTiles = new List<WorkManagerListTile>();

            foreach (WorkManagerListItem item in listItems)
            {
                // The try sits inside the loop, so a failure on one item is logged and only that
                // item is skipped, while the rest still become tiles.
                try
                {
                    // Items without a name get no tile, whatever their list type.
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        switch (item.ListType)
                        {
                            case WorkManagerListType.Unknown:
                                break;
                            // AllList and Unknown entries, like any unlisted type, produce no
                            // tile.
                            case WorkManagerListType.AllList:
                                break;
                            case WorkManagerListType.Project:
                                listOfTiles.Add(new WorkManagerListTile(OpenProjectAction, item));
                                break;
                            case WorkManagerListType.RealityCaptureScene:
                                listOfTiles.Add(new WorkManagerListTile(ActivateSceneAction, item));
                                break;
                            case WorkManagerListType.Plan:
                            case WorkManagerListType.SketchOnPhoto:
                                listOfTiles.Add(new WorkManagerListTile(ActivateSketchAction, item));
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        Logger.Warn("DistoItem does not have file name in meta data.");
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to add recent tiles", e);
                }
            }

            // Assigning through the property raises ItemsChanged once for the whole batch.
            Items = listOfTiles;
        }




        /// <summary>
        /// Clearing first means a repeated call rebuilds the list instead of appending duplicates;
        /// tile order is All, Projects, then optionally Sketch on photo and Plans.
        /// </summary>
        private void UpdateCategories()
        {
            _categoryTiles.Clear();

            _categoryTiles.Add(new WorkManagerCategoryTile()
                { Text = this.TextLocalization.GetLocalizedText("work_manager.all"), ImageResource = GetImageId("all"),
                    Action = ShowAllAction
                });
            _categoryTiles.Add(new WorkManagerCategoryTile()
            {
                Text = this.TextLocalization.GetLocalizedText("work_manager.projects"),
                ImageResource = GetImageId("projects"),
                Action = ShowProjectsAction
            });
            if (ConfigData.IsSketchOnPhotoVisible)
            {
                _categoryTiles.Add(new WorkManagerCategoryTile()
                {
                    Text = this.TextLocalization.GetLocalizedText("work_manager.sketch_on_photo"),
                    ImageResource = GetImageId("measure"),
                    Action = ShowSketchOnPhotos
                });
            }

            if (IsPlansVisible())
            {
                _categoryTiles.Add(new WorkManagerCategoryTile()
                {
                    Text = this.TextLocalization.GetLocalizedText("jarvis.work_manager.plans"),
                    ImageResource = GetImageId("sketch_and_document"),
                    Action = ShowSketches
                });
            }
        }

        /// <summary>
        /// The Plans tile shows if any one of the four flags is true.
        /// </summary>
        private bool IsPlansVisible()
        {
            return ConfigData.IsSketchPlanVisible || ConfigData.IsMeasurePlanVisible || ConfigData.IsMeasureFacadeVisible || ConfigData.IsExcavationVisible;
        }

        private void ActivateSketchAction(WorkManagerListItem item)
        {
            // First throws InvalidOperationException when no document in item.File has item.Id, so
            // the recent item must refer to a document in its own file.
            var documentRef = item.File.Documents.First(d => d.Id.Equals(item.Id));
            ActivateSketchArgs args = new ActivateSketchArgs(item.File, documentRef.Id);
            // All six grid-style sketch types share the sketch-on-plan page; any type not listed
            // throws, and the exception propagates to the tile action's caller.
            switch (documentRef.Sketch.SketchType)
            {
                case SketchType.SketchOnPlan:
                case SketchType.Plan:
                case SketchType.Facade:
                case SketchType.Excavation:
                case SketchType.SmartRoom:
                case SketchType.ImportedDrawing:
                    OpenSketchOnGrid(args);
                    break;
                case SketchType.Measure3D:
                    OpenSketchMeasure3D(args);
                    break;
                case SketchType.SketchOnPhoto:
                    OpenSketchOnPhoto(args);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The temporary photo is deleted before the page is activated, so sketch on photo does not
        /// start with a leftover image.
        /// </summary>
        private void OpenSketchOnPhoto(ActivateSketchArgs args)
        {
            // Remove the temporary photo before the user enters sketch on photo
            DeleteTempSketchOnPhoto();
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPhotoModel), args);
        }

        private void OpenProjectAction(WorkManagerListItem item)
        {
            // The whole list item is passed in the arguments, not only its id.
            WorkManagerProjectArgs projArgs = new WorkManagerProjectArgs(item);

            OpenProject(projArgs);
        }

        private void OpenProject(WorkManagerProjectArgs projArgs)
        {
            // Uses TryActivatePage with no module type, unlike the sketch and scene paths, which
            // name their module.
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), projArgs);
        }

        public override void SetupBinding()
        {
            base.SetupBinding();

            // If Model is null when binding is set up, no handler is attached and Items is never
            // refreshed from the model.
            if (this.Model != null)
            {
                this.Model.RecentsChanged += this.OnRecentsChanged;
            }
        }

        public override void ReleaseBinding()
        {
            // Unsubscribing before base.ReleaseBinding mirrors the setup order; without it, a
            // later SetupBinding would add a second handler and each recents change would rebuild
            // the tiles twice.
            if (this.Model != null)
            {
                this.Model.RecentsChanged -= this.OnRecentsChanged;
            }

            base.ReleaseBinding();
        }

        private void ActivateSceneAction(WorkManagerListItem item)
        {
            // Scenes pass item.Id straight through, with no document lookup as in
            // ActivateSketchAction.
            ActivateSceneArgs sceneArgs = new ActivateSceneArgs(item.File, item.Id);
            AppContext.TryActivateModulePage(typeof(ModuleRealityCaptureModel), typeof(PageSceneModel), sceneArgs);
        }

        private void OpenSketchOnGrid(ActivateSketchArgs args)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPlanModel), args);
        }

        private void OpenSketchMeasure3D(ActivateSketchArgs args)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchP2PMeasure3DModel), args);
        }

        private void ShowHome()
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ActivationArgs.Empty);
        }

        
        /// <summary>
        /// The event is raised first, then the filter is set, then the page is activated, so the
        /// list page opens with the AllList filter already applied.
        /// </summary>
        private void ShowAllAction()
        {
            NotifyFolderSelected("Folder_All");
            Model.SetFilterForList(WorkManagerListType.AllList);
            AppContext.TryActivatePage(typeof(PageWorkManagerAllListModel), ActivationArgs.Empty);
        }

        /// <summary>
        /// Same order as ShowAllAction, with the Project filter and the project list page.
        /// </summary>
        private void ShowProjectsAction()
        {
            NotifyFolderSelected("Folder_Projects");
            Model.SetFilterForList(WorkManagerListType.Project);
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectListModel), ActivationArgs.Empty);
        }

        /// <summary>
        /// The Plans category filters on WorkManagerListType.Plan, the same list type that recent
        /// tiles open through ActivateSketchAction.
        /// </summary>
        private void ShowSketches()
        {
            NotifyFolderSelected("Folder_Plans");
            Model.SetFilterForList(WorkManagerListType.Plan);
            AppContext.TryActivatePage(typeof(PageJarvisWorkManagerSketchesListModel), ActivationArgs.Empty);
            
        }

        /// <summary>
        /// Same order as ShowAllAction, using the SketchOnPhoto filter and its list page.
        /// </summary>
        private void ShowSketchOnPhotos()
        {
            NotifyFolderSelected("Folder_SketchOnPhoto");
            Model.SetFilterForList(WorkManagerListType.SketchOnPhoto);
            AppContext.TryActivatePage(typeof(PageWorkManagerSketchOnPhotoListModel), ActivationArgs.Empty);
        }

    }
}
