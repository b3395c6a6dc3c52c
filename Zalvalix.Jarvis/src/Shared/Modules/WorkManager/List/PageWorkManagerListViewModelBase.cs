/*
 * Drives a work-manager list page: it keeps the visible tiles in Items, builds a default toolbar
 * and a selection-mode toolbar, and passes sort, selection, rename, move, delete, export and tag
 * commands to the page model. SetModel runs the setup. It subscribes to model events, builds the
 * sort and select menus, then both toolbars, then the action buttons. It keeps the sort entries
 * disabled until the model's file loader reports completion. During selection mode the shared
 * _toolbar field points at the selection-mode toolbar, and the Set*Toolbar steps add or remove its
 * entries to match the tiles currently flagged as selected. Views learn of changes only through
 * the events raised here, and tag editing loops between the tag dialog and the add-tag dialog,
 * carrying newly typed tags in one list until the user confirms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using DistoFileModel = Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List
{
    /// <summary>
    /// Derived pages must supply UpdateTile and GetProjectNameDialog, and may override the toolbar
    /// builders and the selection steps. All persistent state and file work go through the TModel
    /// page model.
    /// </summary>
    public abstract class PageWorkManagerListViewModelBase<TModel>: PageViewModel<TModel>, IWorkManagerListViewModel
        where TModel: IPageWorkManagerListModel
    {
        /// <summary>
        /// Tiles in display order. Items returns this same list object, so every insert, removal or
        /// re-sort mutates it in place and must be followed by the matching Notify call, or the
        /// view falls out of step.
        /// </summary>
        private IList<WorkManagerListTile> _items;
        /// <summary>
        /// A snapshot, not a live view. The move, rename, tag and delete commands each rebuild it
        /// from the tiles' IsSelected flags before using it.
        /// </summary>
        private IList<WorkManagerListTile> _selectedTiles;
        protected ActionButtonViewModelBase _btnAddProject;
        protected ActionButtonViewModelBase _btnNewSketch;
        /// <summary>
        /// Built once per SetModel call. ShowDefaultToolbar and ShowSelectionModeToolbar swap these
        /// two into the page Toolbar.
        /// </summary>
        private ToolbarViewModel _defaultToolbar;
        private ToolbarViewModel _selectionModeToolbar;
        /// <summary>
        /// Root of the sort menu. Its Position and icon reflect the active sort type, and its three
        /// sub-items carry the other choices (see SetupSortItem).
        /// </summary>
        protected ToolbarImageTextItemViewModel _sortItem;
        protected ToolbarImageTextItemViewModel _selectItem;
        protected ToolbarImageTextItemViewModel _selectAllItem;
        protected ToolbarImageTextItemViewModel _shareItem;
        protected ToolbarImageTextItemViewModel _cancelItem;
        protected ToolbarImageTextItemViewModel _moveToProjectItem;
        protected ToolbarImageTextItemViewModel _dxfItem;
        protected ToolbarImageTextItemViewModel _dwgItem;
        protected ToolbarImageTextItemViewModel _3DdxfItem;
        protected ToolbarImageTextItemViewModel _3DdwgItem;
        protected ToolbarImageTextItemViewModel _rawDxfItem;
        protected ToolbarImageTextItemViewModel _rawDwgItem;
        protected ToolbarImageTextItemViewModel _pdfItem;
        protected ToolbarImageTextItemViewModel _pdfBasicItem;
        protected ToolbarImageTextItemViewModel _renameItem;
        protected ToolbarImageTextItemViewModel _projectDetail;
        protected ToolbarImageTextItemViewModel _tagsItem;
        protected ToolbarImageTextItemViewModel _deleteItem;
        protected ToolbarImageTextItemViewModel _jpgItem;
        /// <summary>
        /// Each divider is added to the export submenu at build time only when the groups on both
        /// sides of it have entries. EvaluateExports later controls its visibility.
        /// </summary>
        protected ToolbarDividerViewModel _exportSeparatorDxf;
        protected ToolbarDividerViewModel _exportSeparatorDwg;
        
        protected DialogEditTextViewModel CreateProjectDialog;
        /// <summary>
        /// A static field in a generic class exists once per closed type, so all instances sharing
        /// a TModel share this event. SetModel resets it while rebuilding toolbars and sets it
        /// afterwards. SetEnableSortButtonsFromFileLoader blocks on it, so a loader callback never
        /// touches the sort or selection items mid-rebuild.
        /// </summary>
        private static readonly ManualResetEvent _fileLoaderResetEvent;

        /// <summary>
        /// Every AddRightItem and RemoveRightItem call targets this field. Both toolbar builders
        /// assign it, and SetupToolbars builds the selection-mode toolbar last, so afterwards it
        /// refers to the selection-mode toolbar.
        /// </summary>
        private ToolbarViewModel _toolbar;

        /// <summary>
        /// Filled once per closed generic type by the static constructor, with whatever storage
        /// permissions the Android application class appends.
        /// </summary>
        public static readonly IList<string> Permissions;

        static PageWorkManagerListViewModelBase()
        {
            // Starts unsignaled, so anything waiting on it blocks until the first SetModel has
            // finished building the toolbars.
            _fileLoaderResetEvent = new ManualResetEvent(false);

            Permissions = new List<string>();
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        public PageWorkManagerListViewModelBase()
        {
            // Both lists exist from construction, so Items and SelectedTiles are never null, even
            // before a model is set.
            _items = new List<WorkManagerListTile>();
            _selectedTiles = new List<WorkManagerListTile>();
        }

        /// <summary>
        /// Consumes every back press and never calls defaultBackPressAction. In either selection
        /// mode it leaves selection and restores the default toolbar; otherwise it navigates to the
        /// work-manager overview page.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            if (Model.IsInSelectionMode || Model.IsInSingleSelectionMode)
            {
                SelectionCancelAction();
            }
            else
            {
                GoToWorkManagerOverview();
            }

            return true;
        }

        /// <summary>
        /// This property and the next two store no state here; they read and write the page model,
        /// so their values live as long as the model does.
        /// </summary>
        public Type LastPageType
        {
            get => Model.LastPageType;
            set => Model.LastPageType = value;
        }

        public bool FileLoaderFinished
        {
            get => Model.FileLoaderFinished;
            set => Model.FileLoaderFinished = value;
        }

        /// <summary>
        /// Set to true by ActivateSketchAction just before a sketch page is opened; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsOpenedSketch { get; set; }

        public Action StartupAction
        {
            get => Model.StartupAction;
            set => Model.StartupAction = value;
        }
        
        protected abstract void GetProjectNameDialog(Action<EditTextViewModelBase> doneAction);

        /// <summary>
        /// Builds the default toolbar: a back entry on the left and the sort and select menus on
        /// the right. It adds _sortItem and _selectItem as they are at call time, so SetupSortItem
        /// and SetupSelectionToolbarItem must run first. It also overwrites _toolbar.
        /// </summary>
        protected virtual ToolbarViewModel SetupDefaultToolbar()
        {
            _toolbar = new ToolbarViewModel();
            _toolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1, "work_manager.back", GetImageId("ic_left"))
            {
                Action = GoToWorkManagerOverview
            });
            _toolbar.AddRightItem(_sortItem);
            _toolbar.AddRightItem(_selectItem);

            return _toolbar;
        }

        /// <summary>
        /// Builds the select menu with two entries. "Select" only enters selection mode. "Select
        /// all" flags every tile and then enters it. _selectAllItem is kept in a field because
        /// SetSortButtons toggles its Enabled state.
        /// </summary>
        protected void SetupSelectionToolbarItem()
        {
            _selectAllItem = new ToolbarImageTextItemViewModel(2, "work_manager.select_all", GetImageId("ic_select_all"))
            {
                Action = () =>
                {
                    // The flags are set before SelectItemsAction, so the toolbar evaluation that
                    // follows already sees every tile as selected.
                    foreach (var item in Items)
                    {
                        item.IsSelected = true;
                    }

                    SelectItemsAction();
                }
            };
            _selectItem = new ToolbarImageTextItemViewModel(20, "work_manager.select", GetImageId("ic_select_all"))
            {
                SubItems = new List<IToolbarItemViewModelBase>()
                {
                    new ToolbarImageTextItemViewModel(1, "work_manager.select", GetImageId("ic_select_one"))
                    {
                        Action = SelectItemsAction
                    },
                    _selectAllItem
                }
            };
        }

        /// <summary>
        /// Builds the selection-mode toolbar. Cancel goes on the left. On the right go export (only
        /// if IsExportVisible), move, tags and delete. Rename and project details are created here
        /// but added later by the Set*Toolbar steps. The app configuration's IncludedExport flags
        /// decide which export entries exist. Purchase state only sets EnabledPurchase and never
        /// removes an entry.
        /// </summary>
        protected virtual ToolbarViewModel SetupSelectionModeToolbar()
        {
            AppConfigurationData config = AppConfigManager.AppConfig.ConfigData;
            // The value is true when CAD export has NOT been purchased. It feeds EnabledPurchase
            // for the 2D and 3D DXF/DWG entries, so on every gated entry EnabledPurchase is true
            // exactly when the feature is still unbought.
            bool dxfAccess = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport);

            // JPG and basic PDF always get EnabledPurchase false, and their actions perform no
            // purchase check.
            _jpgItem = new ToolbarImageTextItemViewModel(0, "work_manager.export_to_jpg", GetImageId("ic_export_jpeg"))
            {
                EnabledPurchase = false,
                Action = ExportToJpgAction
            };
            
            _pdfBasicItem = new ToolbarImageTextItemViewModel(1, "work_manager.export_to_pdf_basic",
                GetImageId("ic_export_pdf"))
            {
                EnabledPurchase = false,
                Action = ExportToPdfBasicAction
            };
            
            // Pro PDF is gated on JpgPdfExport, a different purchase from the CAD exports below.
            _pdfItem = new ToolbarImageTextItemViewModel(2, "export.pdf.pro", GetImageId("ic_export_pdf"))
            {
                EnabledPurchase = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.JpgPdfExport),
                Action = ExportToPdfAction
            };

            _dxfItem = new ToolbarImageTextItemViewModel(3, "work_manager.export_to_2ddxf", GetImageId("ic_export_dxf"))
            {
                EnabledPurchase = dxfAccess,
                Action = ExportTo2DDxfAction
            };
            _3DdxfItem = new ToolbarImageTextItemViewModel(4, "sketch.draw.button.export_to_3ddxf",
                GetImageId("ic_export_dxf"))
            {
                EnabledPurchase = dxfAccess,
                Action = ExportTo3DDxfAction
            };
            // The raw DXF and raw DWG entries repeat the CadExport query inline; the result is the
            // same as dxfAccess.
            _rawDxfItem = new ToolbarImageTextItemViewModel(5, "sketch.draw.button.export_to_rawdxf",
                GetImageId("ic_export_dxf"))
            {
                EnabledPurchase = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport),
                Action = ExportToRawDxfAction
            };

            _dwgItem = new ToolbarImageTextItemViewModel(6, "work_manager.export_to_2ddwg", GetImageId("ic_export_dwg"))
            {
                EnabledPurchase = dxfAccess,
                Action = ExportTo2DDwgAction
            };
            _3DdwgItem = new ToolbarImageTextItemViewModel(7, "sketch.draw.button.export_to_3ddwg",
                GetImageId("ic_export_dwg"))
            {
                EnabledPurchase = dxfAccess,
                Action = ExportTo3DDwgAction
            };
            _rawDwgItem = new ToolbarImageTextItemViewModel(8, "sketch.draw.button.export_to_rawdwg",
                GetImageId("ic_export_dwg"))
            {
                EnabledPurchase = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport),
                Action = ExportToRawDwgAction
            };
            
            _exportSeparatorDxf = new ToolbarDividerViewModel();
            _exportSeparatorDwg = new ToolbarDividerViewModel();

            // Submenu order: JPG, basic PDF, pro PDF, divider, 2D/3D/raw DXF, divider, 2D/3D/raw
            // DWG. JPG is added unconditionally; each other entry depends on its own
            // IncludedExport key.
            var subItems = new List<IToolbarItemViewModelBase>();
            subItems.Add(_jpgItem);
            if (config.IncludedExport.GetValueOrDefault("pdfBasicExport"))
            {
                subItems.Add(_pdfBasicItem);
            }
            
            if (config.IncludedExport.GetValueOrDefault("pdfProExport"))
            {
                subItems.Add(_pdfItem);
            }

            // Example: with pdfProExport and dxf3DExport set, the divider goes between them. With
            // all three DXF keys off, no PDF/DXF divider is added, even if PDF entries exist.
            if (IsDividerBetweenPdfAndDxfExportVisible(config))
            {
                subItems.Add(_exportSeparatorDxf);
            }
            
            if (config.IncludedExport.GetValueOrDefault("dxf2DExport"))
            {
                subItems.Add(_dxfItem);
            }
            if (config.IncludedExport.GetValueOrDefault("dxf3DExport"))
            {
                subItems.Add(_3DdxfItem);
            }
            if (config.IncludedExport.GetValueOrDefault("dxfRowExport"))
            {
                subItems.Add(_rawDxfItem);
            }

            if (IsDividerBetweenDxfAndDwgExportVisible(config))
            {
                subItems.Add(_exportSeparatorDwg);
            }

            if (config.IncludedExport.GetValueOrDefault("dwg2DExport"))
            {
                subItems.Add(_dwgItem);
            }
            if (config.IncludedExport.GetValueOrDefault("dwg3DExport"))
            {
                subItems.Add(_3DdwgItem);
            }
            if (config.IncludedExport.GetValueOrDefault("dwgRowExport"))
            {
                subItems.Add(_rawDwgItem);
            }

            // The export entry has no Action of its own; it only opens the submenu built above.
            _shareItem = new ToolbarImageTextItemViewModel(1, "work_manager.export", GetImageId("ic_export"))
            {
                SubItems = subItems
            };

            // Cancel is the only entry that is always on the selection toolbar. It leaves
            // selection mode through SelectionCancelAction.
            _cancelItem = new ToolbarImageTextItemViewModel(0, "work_manager.cancel", GetImageId("ic_delete"))
            {
                Action = SelectionCancelAction
            };
            _moveToProjectItem = new ToolbarImageTextItemViewModel(2, "work_manager.move", GetImageId("ic_move_to_proj"))
            {
                Action = MoveItemsAction
            };
            _renameItem = new ToolbarImageTextItemViewModel(3, "work_manager.rename", GetImageId("ic_textcursor"))
            {
                Action = RenameItemAction
            };
            // Project details and rename both use position 3; at most one of them is meant to be
            // shown at a time for a single selection? No: for a single selected project both end
            // up on the toolbar together.
            _projectDetail = new ToolbarImageTextItemViewModel(3, "work_manager.project_details", GetImageId("ic_list_1"))
            {
                Action = ProjectDetailsAction
            };
            _tagsItem = new ToolbarImageTextItemViewModel(4, "work_manager.tags", GetImageId("ic_tags"))
            {
                Action = EditItemTagsAction
            };
            _deleteItem = new ToolbarImageTextItemViewModel(5, "work_manager.delete", GetImageId("ic_trash"))
            {
                Action = DeleteItemsAction
            };

            // A fresh toolbar. Reassigning _toolbar here means all later Set*Toolbar calls edit
            // this selection-mode toolbar, not the default one.
            _toolbar = new ToolbarViewModel();
            _toolbar.AddLeftItem(_cancelItem);
            if (IsExportVisible())
            {
                _toolbar.AddRightItem(_shareItem);
            }

            _toolbar.AddRightItem(_moveToProjectItem);
            _toolbar.AddRightItem(_tagsItem);
            _toolbar.AddRightItem(_deleteItem);
            _toolbar.ShowMenuButton = false;

            return _toolbar;
        }

        /// <summary>
        /// True only when at least one DXF key and at least one DWG key are set, so this divider
        /// appears only with entries on both sides of it.
        /// </summary>
        private static bool IsDividerBetweenDxfAndDwgExportVisible(AppConfigurationData configData)
        {
            return ( configData.IncludedExport.GetValueOrDefault("dxf2DExport") || configData.IncludedExport.GetValueOrDefault("dxf3DExport") || configData.IncludedExport.GetValueOrDefault("dxfRowExport")) &&
                   ( configData.IncludedExport.GetValueOrDefault("dwg2DExport") || configData.IncludedExport.GetValueOrDefault("dwg3DExport") || configData.IncludedExport.GetValueOrDefault("dwgRowExport")); 
        }

        /// <summary>
        /// Same rule for PDF against DXF. Example: PDF and DWG keys set but no DXF key gives
        /// neither divider, so the PDF and DWG entries sit next to each other.
        /// </summary>
        private static bool IsDividerBetweenPdfAndDxfExportVisible(AppConfigurationData configData)
        {
            return (configData.IncludedExport.GetValueOrDefault("pdfBasicExport") || configData.IncludedExport.GetValueOrDefault("pdfProExport")) &&
                   (configData.IncludedExport.GetValueOrDefault("dxf2DExport") || configData.IncludedExport.GetValueOrDefault("dxf3DExport") || configData.IncludedExport.GetValueOrDefault("dxfRowExport"));
        }

        /// <summary>
        /// First step of SetSelectionModeToolbar. It always removes project details. With nothing
        /// selected, it strips every right-hand action, leaving only cancel. With one or more
        /// selected, it re-adds move, rename, tags and delete, and HasToShowExportIcon decides
        /// about export. The later steps narrow this set for projects and multiple selections.
        /// </summary>
        protected virtual void SetNoneItemSelectedToolbar()
        {
            _toolbar.RemoveRightItem(_projectDetail);
            var selectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (selectedTiles.Count == 0)
            {
                _toolbar.RemoveRightItem(_shareItem);
                _toolbar.RemoveRightItem(_moveToProjectItem);
                _toolbar.RemoveRightItem(_renameItem);
                _toolbar.RemoveRightItem(_tagsItem);
                _toolbar.RemoveRightItem(_deleteItem);
            }
            else
            {
                HasToShowExportIcon(selectedTiles);
                _toolbar.AddRightItem(_moveToProjectItem);
                _toolbar.AddRightItem(_renameItem);
                _toolbar.AddRightItem(_tagsItem);
                _toolbar.AddRightItem(_deleteItem);
            }
        }

        /// <summary>
        /// Sets each export entry's visibility from Model.EvaluateExports, which receives the whole
        /// tile list, not only the selected tiles. Entries left out of the submenu at build time
        /// still get a visibility value but stay absent from the menu.
        /// </summary>
        private void SetExportItems()
        {
            AvailableExportConfiguration availableExportConfiguration = Model.EvaluateExports(_items);
            _jpgItem.Visibility = availableExportConfiguration.IsJpgEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            
            _pdfBasicItem.Visibility = availableExportConfiguration.IsPdfBasicEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            
            _pdfItem.Visibility = availableExportConfiguration.IsPdfProEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _dwgItem.Visibility = availableExportConfiguration.IsDwg2DEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _3DdwgItem.Visibility = availableExportConfiguration.IsDwg3DEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _rawDwgItem.Visibility = availableExportConfiguration.IsDwgRawEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _exportSeparatorDwg.Visibility = availableExportConfiguration.IsDwgDividerEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _dxfItem.Visibility = availableExportConfiguration.IsDxf2DEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _3DdxfItem.Visibility = availableExportConfiguration.IsDxf3DEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _rawDxfItem.Visibility = availableExportConfiguration.IsDxfRawEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
            _exportSeparatorDxf.Visibility = availableExportConfiguration.IsDxfDividerEnabled
                ? VisibilityStates.Visible
                : VisibilityStates.Collapsed;
        }

        /// <summary>
        /// Second step; acts only when exactly one tile is selected. For a project it adds project
        /// details and removes share and move. For any single item it adds rename. Example: one
        /// selected project ends with rename, tags, delete and project details.
        /// </summary>
        protected virtual void SetSingleItemSelectedToolbar()
        {
            var selectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (selectedTiles.Count == 1)
            {
                // We only can have one project selected
                if (selectedTiles.First().Item.ListType == WorkManagerListType.Project)
                {
                    _toolbar.AddRightItem(_projectDetail);
                    _toolbar.RemoveRightItem(_shareItem);
                    _toolbar.RemoveRightItem(_moveToProjectItem);
                }

                _toolbar.AddRightItem(_renameItem);
            }
        }

        /// <summary>
        /// Third step; acts only when two or more tiles are selected. Rename is always removed. If
        /// any selected tile is a project, share, move and project details go too. Example: a
        /// project and a sketch selected: the first step adds move, rename, tags and delete, the
        /// second does nothing, and this one leaves tags and delete.
        /// </summary>
        protected virtual void SetMultiItemSelectedToolbar()
        {
            var selectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (selectedTiles.Count > 1)
            {
                if (selectedTiles.Any(tile => tile.Item.ListType == WorkManagerListType.Project))
                {
                    _toolbar.RemoveRightItem(_shareItem);
                    _toolbar.RemoveRightItem(_moveToProjectItem);
                    _toolbar.RemoveRightItem(_projectDetail);
                }
                _toolbar.RemoveRightItem(_renameItem);
            }
        }

        /// <summary>
        /// If a sketch-on-photo is among the selected tiles, the export icon follows
        /// ArePDFExportsVisible. Otherwise it follows IsExportVisible, the same check used when the
        /// toolbar was built.
        /// </summary>
        private void HasToShowExportIcon(IList<WorkManagerListTile> selectedTiles)
        {
            if (selectedTiles.Any(tile => tile.Item.ListType == WorkManagerListType.SketchOnPhoto))
            {
                SetExportIcon(ArePDFExportsVisible());
            }
            else
            {
                SetExportIcon(IsExportVisible());
            }
        }

        private void SetExportIcon(bool isExportIconVisible)
        {
            if (isExportIconVisible)
            {
                _toolbar.AddRightItem(_shareItem);
            }
            else
            {
                _toolbar.RemoveRightItem(_shareItem);
            }
        }

        /// <summary>
        /// Bound to the project-details entry. The body is empty, so unless a derived page
        /// overrides it, tapping the entry has no effect.
        /// </summary>
        protected virtual void ProjectDetailsAction()
        {
        }

        protected void ShowProjectDetailsPage(WorkManagerListItem item, WorkManagerListType type)
        {
            var args = new WorkManagerProjectArgs(item, type);
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectDetailsModel), args, true);
        }

        /// <summary>
        /// Basic PDF has no purchase gate and goes through Model.ExportToJarvisPdfBasic rather than
        /// Model.Export. GetSelectedItems also makes the first selected item the model's active
        /// document.
        /// </summary>
        protected void ExportToPdfBasicAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_PDFexportBasic");
            var selectedItems = GetSelectedItems();
            Model.ExportToJarvisPdfBasic(selectedItems);
        }
        
        /// <summary>
        /// Without the JpgPdfExport purchase it hands off to AppContext.DoOnNotPurchased and
        /// returns before sending the analytics event or exporting.
        /// </summary>
        protected void ExportToPdfAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.JpgPdfExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_PDFexport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Pdf);
        }

        /// <summary>
        /// JPG uses the shared Model.Export path with no purchase check.
        /// </summary>
        protected void ExportToJpgAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_JPGexport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Jpg);
        }

        /// <summary>
        /// Every CAD export follows one pattern: a CadExport purchase check, then an analytics
        /// event, then Model.Export with the export type that matches the menu entry.
        /// </summary>
        protected void ExportTo2DDxfAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_2DdxfExport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Dxf2D);
        }

        protected void ExportTo3DDxfAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_3DdxfExport");
            var selectedItems = GetSelectedItems();
            // The menu's 3D DXF entry maps to ExportType.Dxf2DRoomHeight; the 3D DWG entry below
            // likewise maps to Dwg2DRoomHeight.
            Model.Export(selectedItems, ExportType.Dxf2DRoomHeight);
        }

        protected void ExportTo2DDwgAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_2DdwgExport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Dwg2D);
        }

        protected void ExportTo3DDwgAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_3DdwgExport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Dwg2DRoomHeight);
        }

        protected void ExportToRawDxfAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_RawDxfExport");
            var selectedItems = GetSelectedItems();
            // The raw DXF entry maps to ExportType.Dxf3D, and the raw DWG entry below to Dwg3D.
            Model.Export(selectedItems, ExportType.Dxf3D);
        }

        protected void ExportToRawDwgAction()
        {
            if (!InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport))
            {
                AppContext.DoOnNotPurchased();
                return;
            }
            SendFirebaseEventWithLocationInApp("Tools_RawDwgExport");
            var selectedItems = GetSelectedItems();
            Model.Export(selectedItems, ExportType.Dwg3D);
        }
        
        /// <summary>
        /// Collects the selected tiles' items in list order. As a side effect, a non-empty result
        /// makes its first item the model's active document, so every export runs with that
        /// document active. An empty selection returns an empty list and leaves the active document
        /// unchanged.
        /// </summary>
        protected IList<WorkManagerListItem> GetSelectedItems()
        {
            IList<WorkManagerListItem> items = new List<WorkManagerListItem>();
            foreach (WorkManagerListTile tile in Items.Where(tile => tile.IsSelected).ToArray())
            {
                items.Add(tile.Item);
            }

            if (items.Count > 0)
            {
                Model.SetActiveDocument(items[0]);
            }

            return items;
        }

        /// <summary>
        /// Builds the sort menu. The root shows the current sort type, and its Position is that
        /// type's int value. The three sub-items default to LastUpdatedDesc, ChronologicallyDesc
        /// and AlphabeticallyAsc; whichever one equals the current type is replaced by its
        /// GetInverted value. Example: with SortType ChronologicallyDesc, the chronological entry
        /// carries ChronologicallyDesc.GetInverted() and the other two keep their defaults.
        /// </summary>
        protected void SetupSortItem()
        {
            EWorkManagerSortType first = Model.SortType;
            int firstIcon = GetIcon(first);
            EWorkManagerSortType second = EWorkManagerSortType.LastUpdatedDesc;
            if (first == second)
            {
                second = second.GetInverted();
            }

            EWorkManagerSortType third = EWorkManagerSortType.ChronologicallyDesc;
            if (first == third)
            {
                third = third.GetInverted();
            }

            EWorkManagerSortType fourth = EWorkManagerSortType.AlphabeticallyAsc;
            if (first == fourth)
            {
                fourth = fourth.GetInverted();
            }

            // Each sub-item's Position is the int value of the sort type it applies.
            // SwitchSortIconAndAction relies on this to find the tapped entry again after a sort.
            var secondItem = new ToolbarImageTextItemViewModel((int) second, "work_manager.sort.last_updated",
                GetIcon(second))
            {
                Action = () => { SortAction(second); }
            };
            var thirdItem = new ToolbarImageTextItemViewModel((int) third, "work_manager.sort.chronologically",
                GetIcon(third))
            {
                Action = () => { SortAction(third); }
            };
            var fourthItem = new ToolbarImageTextItemViewModel((int) fourth, "work_manager.sort.alphabetically",
                GetIcon(fourth))
            {
                Action = () => { SortAction(fourth); }
            };
            _sortItem = new ToolbarImageTextItemViewModel((int) first, "work_manager.sort", firstIcon)
            {
                SubItems = new List<IToolbarItemViewModelBase>()
                    {secondItem, thirdItem, fourthItem}
            };
        }

        /// <summary>
        /// Runs from the file-loader finished callback. WaitOne has no timeout, so it blocks until
        /// SetModel has set the event; once signaled it returns true, and SetSortButtons always
        /// runs afterwards.
        /// </summary>
        public void SetEnableSortButtonsFromFileLoader(bool enabled)
        {
            if (_fileLoaderResetEvent.WaitOne())
            {
                SetSortButtons(enabled);
            }
        }

        /// <summary>
        /// Switches every sort sub-item, select all, project details and rename together; the sort
        /// root and "select" itself are untouched. It needs _sortItem, _selectAllItem,
        /// _projectDetail and _renameItem to exist, so it may only run after SetupToolbars.
        /// </summary>
        private void SetSortButtons(bool enabled)
        {
            foreach (var sortItem in _sortItem.SubItems)
            {
                ((ToolbarItemViewModelBase) sortItem).Enabled = enabled;
            }

            _selectAllItem.Enabled = enabled;
            _projectDetail.Enabled = enabled;
            _renameItem.Enabled = enabled;
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy; derived pages insert and remove
        /// through it directly.
        /// </summary>
        public IList<WorkManagerListTile> Items
        {
            get { return _items; }
        }

        public IList<WorkManagerListTile> SelectedTiles
        {
            get => _selectedTiles;
            protected set
            {
                if (_selectedTiles != value)
                {
                    _selectedTiles = value;
                }
            }
        }

        /// <summary>
        /// Picks a localized title by the model's current list type. Directory pages show the
        /// directory name, or null when CurrentDirectory is null. Any unlisted type falls back to
        /// the enum member's name.
        /// </summary>
        public virtual string Title
        {
            get
            {
                switch (Model.CurrentType)
                {
                    case WorkManagerListType.AllList:
                        return TextLocalization.GetLocalizedText("work_manager.all");
                    case WorkManagerListType.ProjectList:
                        return TextLocalization.GetLocalizedText("work_manager.projects");
                    case WorkManagerListType.Directory:
                        return Model.CurrentDirectory?.Name;
                    case WorkManagerListType.SketchOnPhotoList:
                        return TextLocalization.GetLocalizedText("work_manager.sketch_on_photo");
                    case WorkManagerListType.Sketch:
                        return TextLocalization.GetLocalizedText("jarvis.work_manager.plans");
                    default:
                        return Model.CurrentType.ToString();
                }
            }
        }

        /// <summary>
        /// These are raised only through the Notify* helpers. ItemsReload means "discard and
        /// rebuild the view". InsertItem carries the insert position in AddItemEventArgs.
        /// ItemRemoved carries the removed tile's id.
        /// </summary>
        public event EventHandler ItemsChanged;
        public event EventHandler NameChanged;
        public event EventHandler ItemRemoved;
        public event EventHandler ItemsReload;
        public event EventHandler InsertItem;
        public event EventHandler TitleChanged;
        
        /// <summary>
        /// The new modifier hides same-named events of the base class, so handlers attached through
        /// a base-class reference are not invoked by the raises in this class.
        /// </summary>
        public new event EventHandler<DialogEditTextViewModel> ShowCreateProjectDialog;
        
        public new event EventHandler<DialogEditTextViewModel> ShowRenameDialog;
        
        public new event EventHandler<YesNoDialogViewModel> ShowItemsConfirmationDialog;
        
        public new event EventHandler<YesNoDialogViewModel> ShowProjectConfirmationDialog;
        
        public new event EventHandler<YesNoDialogViewModel> ShowMoveToProjectDialog;
        
        public new event EventHandler<DialogTagListViewModel> ShowTagDialog;
        
        public new event EventHandler<DialogAddTagViewModel> OnShowAddTagDialog;
        
        public new event EventHandler<YesNoDialogViewModel> ShowUpdateUserInfoOnExportDialog;
        
        
        /// <summary>
        /// Stored on the model. DisableSelectionMode and OpenMoveToProjectPage clear it, and
        /// EnableSelectionMode sets it.
        /// </summary>
        public bool IsInSelectionMode
        {
            get => Model.IsInSelectionMode;
            set => Model.IsInSelectionMode = value;
        }

        public ActionButtonViewModelBase BtnAddProject
        {
            get => _btnAddProject;
            set => _btnAddProject = value;
        }

        public ActionButtonViewModelBase BtnNewSketch
        {
            get => _btnNewSketch;
            set => _btnNewSketch = value;
        }

        /// <summary>
        /// The order matters. Reset comes first so a loader callback arriving during the rebuild
        /// waits. Bindings need the model that base.SetModel just stored. The toolbars must exist
        /// before SetSortButtons disables their entries. Set comes last and releases any waiting
        /// callback.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            _fileLoaderResetEvent.Reset();
            SetupLocalBinding();
            SetupToolbars();
            SetupButtons();
            SetSortButtons(false);
            _fileLoaderResetEvent.Set();
        }

        /// <summary>
        /// Creates the floating add-project and new-sketch buttons with image and text only.
        /// ChangeButtonVisibility later hides and shows them around selection mode.
        /// </summary>
        protected virtual void SetupButtons()
        {
            _btnAddProject = new ActionButtonViewModelBase
            {
                ImageResource = GetImageId("ic_folder_plus_52"),
                TextId = "work_manager.button.project",
            };
            _btnNewSketch = new ActionButtonViewModelBase
            {
                ImageResource = GetImageId("ic_sketch_on_grid_small_white"), 
                TextId = "work_manager.new_sketch"
            };
        }

        /// <summary>
        /// Removes exactly the five handlers added by SetupLocalBinding; keep the two lists
        /// identical. A leftover subscription would keep this view model referenced from the model
        /// and still deliver its events after destroy.
        /// </summary>
        public override void OnDestroy()
        {
            if (Model != null)
            {
                Model.ListChanged -= OnListChanged;
                Model.NameChanged -= OnNameChanged;
                Model.ReloadItems -= OnReloadAll;
                Model.FileLoaderFinishedEvent -= OnFileLoaderFinished;
                Model.DisplayExportInfoDialog -= OnDisplayExportInfoDialog;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Enables the sort entries (waiting for setup if it is still running). If the page is
        /// already in selection mode, it recomputes the selection toolbar, because export
        /// availability from EvaluateExports depends on the loaded items.
        /// </summary>
        private void OnFileLoaderFinished(object sender, bool wasStopped)
        {
            SetEnableSortButtonsFromFileLoader(true);
            if (Model.IsInSelectionMode)
            {
                SetSelectionModeToolbar();
            }
        }

        private void SetupLocalBinding()
        {
            // Every handler added here must have a matching removal in OnDestroy.
            Model.ListChanged += OnListChanged;
            Model.NameChanged += OnNameChanged;
            Model.ReloadItems += OnReloadAll;
            Model.FileLoaderFinishedEvent += OnFileLoaderFinished;
            Model.DisplayExportInfoDialog += OnDisplayExportInfoDialog;
        }

        /// <summary>
        /// Stops the model's file loader. Move and delete commands do the same before changing
        /// files.
        /// </summary>
        public void StopFileLoader()
        {
            Model.StopUpdateZalvalixFileList();
        }

        protected void NotifyItemsChanged()
        {
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyNameChanged()
        {
            NameChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyItemsReload()
        {
            ItemsReload?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyTitleChanged()
        {
            TitleChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Warns when no view is subscribed, because the inserted tile would then never appear.
        /// </summary>
        protected void NotifyInsertItem(int position)
        {
            if (InsertItem != null)
            {
                InsertItem(this, new DistoFileModel.AddItemEventArgs(position));
            }
            else
            {
                Logger.Warn("No fragment listening!");
            }
        }

        /// <summary>
        /// Unlike NotifyInsertItem, a removal with no subscriber passes silently.
        /// </summary>
        protected void NotifyItemRemoved(DistoFileModel.IdType id)
        {
            if (ItemRemoved != null)
            {
                var args = new WorkManagerItemRemovedEventArgs(id);
                ItemRemoved(this, args);
            }
        }

        private void SetupToolbars()
        {
            // Order matters. The sort and select items come first because SetupDefaultToolbar adds
            // them. The selection-mode toolbar comes last, leaving _toolbar pointing at it.
            SetupSortItem();
            SetupSelectionToolbarItem();
            _defaultToolbar = SetupDefaultToolbar();
            _selectionModeToolbar = SetupSelectionModeToolbar();
        }

        protected void NotifyShowCreateProjectDialog(DialogEditTextViewModel vm)
        {
            ShowCreateProjectDialog?.Invoke(this, vm);
        }

        protected void ShowDefaultToolbar()
        {
            Toolbar.SetViewModel(_defaultToolbar);
        }

        protected void ShowSelectionModeToolbar()
        {
            Toolbar.SetViewModel(_selectionModeToolbar);
        }

        protected void OnNameChanged(object sender, EventArgs eventArgs)
        {
            NotifyNameChanged();
        }

        /// <summary>
        /// Each ListChanged leads to one UpdateList call, which handles only the newest item.
        /// </summary>
        protected virtual void OnListChanged(object sender, EventArgs e)
        {
            UpdateList();
        }

        protected void OnReloadAll(object sender, EventArgs eventArgs)
        {
            NotifyItemsReload();
        }
        
        /// <summary>
        /// For UpdateUserInfo, the dialog's confirm opens the user-settings page with
        /// ActionAfterReturn set to args.YesAction, so the export can go on once the details are
        /// entered; its dismiss runs args.NoAction, and an error sound plays as the dialog is
        /// shown. ExportConfirmation runs YesAction at once without any dialog. Other types are
        /// ignored.
        /// </summary>
        private void OnDisplayExportInfoDialog(object sender, ExportInfoDialogEventArgs args)
        {
            switch (args.Type)
            {
                case ExportInfoDialogType.UpdateUserInfo:
                    var dialogModel = new YesNoDialogViewModel(
                        args.NoAction,
                        () =>
                            AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel),
                                typeof(PageSettingsUserModel),
                                new SettingsUserModalArgs { ActionAfterReturn = args.YesAction }),
                        "export.dialog.user_info_missing",
                        "export.dialog.enter_user_info",
                        "export.dialog.do_it_later",
                        "export.dialog.ok")
                    {
                        LockedOrientation = PageOrientation
                    };
                    ShowUpdateUserInfoOnExportDialog?.Invoke(this, dialogModel);
                    NotifyPlayInAppSound(SoundsType.ErrorMessages);
                    break;
                case ExportInfoDialogType.ExportConfirmation:
                    args.YesAction?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Treats the last entry of Model.WorkManagerList as the item just added and hands only
        /// that one to UpdateTile; earlier entries are not revisited. An empty list produces a
        /// warning and no tile.
        /// </summary>
        private void UpdateList()
        {
            var lastAdded = Model.WorkManagerList.LastOrDefault();
            if (lastAdded != null)
            {
                UpdateTile(lastAdded);
            }
            else
            {
                Logger.Warn("Could not load item");
            }
        }

        /// <summary>
        /// Derived pages turn a newly loaded list item into a tile. CheckAndAddProjectTile and
        /// CheckAndAddDocumentTile are the helpers for inserting one without duplicates.
        /// </summary>
        protected abstract void UpdateTile(WorkManagerListItem listItem);

        /// <summary>
        /// Clears FileLoaderFinished before starting, so the flag reads false for the whole load
        /// until the model reports otherwise.
        /// </summary>
        public void StartUpdateDistoList()
        {
            FileLoaderFinished = false;
            Model.UpdateZalvalixFileList();
        }

        /// <summary>
        /// Sets the model flag, hides the two floating buttons and switches every tile into
        /// selection mode. It leaves IsSelected alone, so flags set by select all survive.
        /// </summary>
        protected virtual void EnableSelectionMode()
        {
            IsInSelectionMode = true;
            ChangeButtonVisibility(VisibilityStates.Collapsed);
            
            for (var i = 0; i < Items.Count; i++)
            {
                WorkManagerListTile tile = Items[i];
                tile.IsSelectionMode = true;
            }
        }

        /// <summary>
        /// Reverses EnableSelectionMode and also clears IsSelected on every tile, so the next
        /// selection starts empty.
        /// </summary>
        protected virtual void DisableSelectionMode()
        {
            IsInSelectionMode = false;
            ChangeButtonVisibility(VisibilityStates.Visible);
            
            for (var i = 0; i < Items.Count; i++)
            {
                WorkManagerListTile tile = Items[i];
                tile.IsSelectionMode = false;
                tile.IsSelected = false;
            }
        }

        protected virtual void ChangeButtonVisibility(VisibilityStates state)
        {
            _btnAddProject.Visibility = state;
            _btnNewSketch.Visibility = state;
        }

        protected void SearchAction()
        {
            NotifySendFirebaseEvent("FileSettings_Search");
        }

        /// <summary>
        /// The type is stored on the model first, because both SortList and the icon refresh read
        /// Model.SortType.
        /// </summary>
        protected void SortAction(EWorkManagerSortType type)
        {
            Model.SortType = type;
            Sort();
            NotifySendFirebaseEvent("FileSettings_Sort");
        }

        private void Sort()
        {
            SortTiles();
            ChangeSortItems();
        }

        /// <summary>
        /// Sorts a copy, then refills the same list in place: one ItemsReload after clearing, then
        /// one ItemsChanged per tile. Example: three tiles produce one reload followed by three
        /// change events.
        /// </summary>
        private void SortTiles()
        {
            var sortedItems = Model.SortList(Items.ToList());
            Items.Clear();
            NotifyItemsReload();

            foreach (WorkManagerListTile tile in sortedItems)
            {
                Items.Add(tile);
                NotifyItemsChanged();
            }
        }

        private void ChangeSortItems()
        {
            // The root icon always shows the newly active sort type.
            _sortItem.Image.ResourceId = GetIcon(Model.SortType);
            SwitchSortIconAndAction();
        }

        /// <summary>
        /// Example: the sub-items hold LastUpdatedDesc, ChronologicallyDesc and AlphabeticallyAsc,
        /// and the user taps alphabetical, so SortType becomes AlphabeticallyAsc. The entry whose
        /// Position equals AlphabeticallyAsc is found, and its icon, action and Position switch to
        /// the inverted type, so the next tap sorts the other way. First throws if nothing matches;
        /// for a tap on a sub-item the tapped entry always matches, since its Position equals the
        /// type it just applied.
        /// </summary>
        private void SwitchSortIconAndAction()
        {
            var item = _sortItem.SubItems.First(model => model.Position == (int) Model.SortType) as ToolbarImageTextItemViewModel;

            if (item != null)
            {
                EWorkManagerSortType type = Model.SortType.GetInverted();
                item.Image.ResourceId = GetIcon(type);
                item.Action = () => SortAction(type);
                item.Position = (int) type;
            }
        }

        protected void NotifyShowRenameDialog(DialogEditTextViewModel vm)
        {
            ShowRenameDialog?.Invoke(this, vm);
        }

        protected void NotifyProjectConfirmationDialog(YesNoDialogViewModel vm)
        {
            ShowProjectConfirmationDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Does nothing unless the model is the project-list model. The move dialog starts it on a
        /// thread-pool task. It stops the loader, picks the items to move, moves them into
        /// projectItem, clears single-selection mode, optionally activates the newly loaded file,
        /// and finally navigates based on goToPage.
        /// </summary>
        public void MoveToProjectAction(WorkManagerListItem projectItem, WorkManagerListType goToPage)
        {
            if (Model is PageWorkManagerProjectListModel projListModel)
            {
                var directoryForCreation = Model;
                directoryForCreation.StopUpdateZalvalixFileList();
                var selectedItems = new List<WorkManagerListItem>();
                // For the Create* destinations, the thing moved is the model's current directory
                // item rather than the user's selection. If that item is null, the method returns
                // without moving anything.
                if (goToPage is WorkManagerListType.CreateProject or WorkManagerListType.CreateSketch
                    or WorkManagerListType.CreateMeasure
                    or WorkManagerListType.CreateSketchOnPhoto)
                {
                    if (directoryForCreation.CurrentDirectoryItem == null)
                    {
                        return;
                    }

                    selectedItems.Add(directoryForCreation.CurrentDirectoryItem);
                }
                else
                {
                    selectedItems.AddRange(projListModel.SelectedItems);
                }

                if (selectedItems.Any())
                {
                    Model.MoveAllSelectedScenesAndSketches(selectedItems, projectItem);
                    Model.IsInSingleSelectionMode = false;
                    var firstSelectedItem = selectedItems.First();

                    // A CurrentDirectory destination is resolved to the model's current directory
                    // as the target, and to the page that opened the picker (CallerType) as the
                    // page to return to.
                    if (goToPage == WorkManagerListType.CurrentDirectory)
                    {
                        projectItem = Model.CurrentDirectory;
                        goToPage = Model.CallerType;
                    }


                    DistoFile createdFile = Model.LoadZalvalixFile(projectItem, Model.CurrentDirectoryItem);
                    // The sketch-creating destinations activate the loaded file's first document,
                    // and CreateProject activates its first scene. First throws if the file has
                    // none.
                    if (goToPage is WorkManagerListType.CreateMeasure or WorkManagerListType.CreateSketch or WorkManagerListType.CreateSketchOnPhoto)
                    {
                        Model.ActivateFile(createdFile.Documents.First(), createdFile, EFileItemType.SketchAndDocument);
                    }
                    else if (goToPage == WorkManagerListType.CreateProject)
                    {
                        Model.ActivateFile(createdFile.Scenes.First(), createdFile, EFileItemType.Scene);
                    }


                    // CreateMeasure and CreateSketchOnPhoto open the new sketch directly.
                    // CreateSketch and CreateProject have no case of their own and end on the All
                    // list, as does any other unlisted type.
                    switch (goToPage)
                    {
                        case WorkManagerListType.Directory:
                            var args = new WorkManagerProjectArgs(
                                Model.CreateNewWorkManagerListItem(Model.CurrentDirectory.File,
                                    WorkManagerListType.Directory), WorkManagerListType.Directory);
                            GoToWorkManagerProjectPage(args);
                            break;
                        case WorkManagerListType.CreateMeasure:
                        case WorkManagerListType.CreateSketchOnPhoto:
                            var item = Model.CreateNewWorkManagerListItem(createdFile, WorkManagerListType.Sketch);
                            ActivateSketchAction(item);
                            break;
                        case WorkManagerListType.Sketch:
                            GoToWorkManagerSketchesPage();
                            break;
                        case WorkManagerListType.SketchOnPhoto:
                            GoToWorkManagerSketchOnPhotoPage();
                            break;
                        default:
                            GoToWorkManagerAllPage();
                            break;
                    }
                }
                else
                {
                    Logger.Error("No items selected");
                }
            }
        }

        protected void GoToWorkManagerAllPage()
        {
            AppContext.TryActivatePage(typeof(PageWorkManagerAllListModel), ActivationArgs.Empty, true);
        }

        protected void GoToWorkManagerSketchesPage()
        {
            AppContext.TryActivatePage(typeof(PageJarvisWorkManagerSketchesListModel), ActivationArgs.Empty, true);
        }

        protected void GoToWorkManagerOverview()
        {
            AppContext.TryActivatePage(typeof(PageWorkManagerOverviewModel), ActivationArgs.Empty, true);
        }

        protected void OpenSketchOnGrid(ActivateSketchArgs sketchArgs)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPlanModel),
                sketchArgs);
        }

        protected void OpenSketchMeasure3D(ActivateSketchArgs sketchArgs)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchP2PMeasure3DModel),
                sketchArgs);
        }

        protected void OpenSketchOnPhoto(ActivateSketchArgs sketchArgs)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPhotoModel),
                sketchArgs);
        }

        private void GoToWorkManagerSketchOnPhotoPage()
        {
            AppContext.TryActivatePage(typeof(PageWorkManagerSketchOnPhotoListModel), ActivationArgs.Empty, true);
        }

        private void GoToWorkManagerProjectPage(WorkManagerProjectArgs args)
        {
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), args, true);
        }

        /// <summary>
        /// Also passed to every tile as its selection callback. It enters selection mode only once,
        /// then always recomputes the selection toolbar and redraws it, so it is called again after
        /// each selection change and after deletes.
        /// </summary>
        protected void SelectItemsAction()
        {
            if (!IsInSelectionMode)
            {
                EnableSelectionMode();
                ShowSelectionModeToolbar();
            }

            SetSelectionModeToolbar();
            Toolbar.Update();
        }

        /// <summary>
        /// The four steps must run in this order. The first builds the base set, then export
        /// visibility is refreshed, then single-item entries are added, and multi-selection pruning
        /// comes last. Reordering would leave entries that the later steps are meant to remove or
        /// add.
        /// </summary>
        private void SetSelectionModeToolbar()
        {
            SetNoneItemSelectedToolbar();
            SetExportItems();
            SetSingleItemSelectedToolbar();
            SetMultiItemSelectedToolbar();
        }

        /// <summary>
        /// Stops the loader, then snapshots the selection into SelectedTiles, which
        /// OpenMoveToProjectPage reads. An empty selection, or one containing a project, shows a
        /// toast and does not navigate.
        /// </summary>
        protected void MoveItemsAction()
        {
            Model.StopUpdateZalvalixFileList();
            SelectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (SelectedTiles.Count == 0)
            {
                ShowLocalizedToast("work_manager.move.no_item_selected", false);
            }
            else if (SelectedTiles.Any(tile => tile.Item.ListType == WorkManagerListType.Project))
            {
                ShowLocalizedToast("work_manager.move.project_selected", false);
            }
            else
            {
                OpenMoveToProjectPage();
            }
        }

        /// <summary>
        /// Builds its list from SelectedTiles, not from the tile flags, so it must follow a fresh
        /// snapshot as MoveItemsAction provides. Directory pages also pass CurrentDirectory, and
        /// every page passes CallerType. Only the model's selection flag is cleared before
        /// navigating; the tiles keep their state.
        /// </summary>
        protected void OpenMoveToProjectPage()
        {
            NotifySendFirebaseEvent("FileSettings_Move");
            var selectedItems = new List<WorkManagerListItem>();
            foreach (var tile in SelectedTiles)
            {
                selectedItems.Add(tile.Item);
            }

            WorkManagerProjectsListArgs args;
            if (Model.CurrentType == WorkManagerListType.Directory)
            {
                args = new WorkManagerProjectsListArgs(WorkManagerListType.Directory, selectedItems,
                    Model.CurrentDirectory, Model.CallerType);
            }
            else
            {
                args = new WorkManagerProjectsListArgs(Model.CurrentType, selectedItems, Model.CallerType);
            }
            IsInSelectionMode = false;
            AppContext.TryActivateModulePage(typeof(ModuleJarvisWorkManagerModel),
                typeof(PageWorkManagerProjectListModel), args);
        }

        /// <summary>
        /// Renames the project directory, raises TitleChanged, empties Items, restarts the loader
        /// and then sorts whatever tiles are present. The list is rebuilt rather than patched. If
        /// RenameDirectory throws an IOException, nothing after it runs and a "name already exists"
        /// toast is shown.
        /// </summary>
        protected void ProjectTextInputDialogDoneAction(EditTextViewModelBase viewModel, WorkManagerListItem item)
        {
            try
            {
                Model.RenameDirectory(viewModel.Text, item);
                NotifyTitleChanged();
                Items.Clear();
                StartUpdateDistoList();
                SortTiles();
            }
            catch (IOException iOException)
            {
                Logger.Error("Error in rename:", iOException);
                ShowLocalizedToast("toast.name_already_exist");
            }
        }

        /// <summary>
        /// Unlike a project rename, renaming an item keeps the current tiles and only re-sorts
        /// them. IOException handling is the same.
        /// </summary>
        private void ItemTextInputDialogDoneAction(EditTextViewModelBase viewModel, WorkManagerListItem item)
        {
            try
            {
                Model.RenameItem(viewModel.Text, item);
                NotifyTitleChanged();
                SortTiles();
            }
            catch (IOException iOException)
            {
                Logger.Error("Error in rename:", iOException);
                ShowLocalizedToast("toast.name_already_exist");
            }
        }

        /// <summary>
        /// Works only with exactly one selected tile; zero or several both show the same
        /// multiple-items toast. The dialog starts with the current name, and the FileNameValidator
        /// is built from that name. The four branches differ only in the title key, except that
        /// projects go through the directory-rename path. Cancel does nothing.
        /// </summary>
        protected void RenameItemAction()
        {
            SelectedTiles = Items.Where(c => c.IsSelected).ToList();
            if (SelectedTiles.Count == 1)
            {
                NotifySendFirebaseEvent("FileSettings_Rename");
                var item = _selectedTiles[0].Item;
                var vm = new EditTextViewModelBase {Text = item.Name};
                DialogEditTextViewModel dialogEditTextViewModel;
                if (item.ListType == WorkManagerListType.Project)
                {
                    dialogEditTextViewModel = new DialogEditTextViewModel(
                        () => ProjectTextInputDialogDoneAction(vm, item), () => { },
                        new FileNameValidator(item.Name),
                        "work_manager.rename.project_title", string.Empty, "label.common.save", "label.common.cancel",
                        vm)
                    {
                        LockedOrientation = PageOrientation
                    };
                }
                else if (item.ListType == WorkManagerListType.Scene)
                {
                    dialogEditTextViewModel = new DialogEditTextViewModel(() => ItemTextInputDialogDoneAction(vm, item), () => { },
                        new FileNameValidator(item.Name),
                        "work_manager.rename.scene_title", string.Empty, "label.common.save", "label.common.cancel",
                        vm)
                    {
                        LockedOrientation = PageOrientation
                    };
                }
                else if (item.ListType == WorkManagerListType.Sketch)
                {
                    dialogEditTextViewModel = new DialogEditTextViewModel(() => ItemTextInputDialogDoneAction(vm, item),
                        () => { },
                        new FileNameValidator(item.Name),
                        "work_manager.rename.sketch_title", string.Empty, "label.common.save", "label.common.cancel",
                        vm)
                    {
                        LockedOrientation = PageOrientation
                    };
                }
                else
                {
                    dialogEditTextViewModel = new DialogEditTextViewModel(() => ItemTextInputDialogDoneAction(vm, item),
                        () => { },
                        new FileNameValidator(item.Name),
                        "work_manager.rename.item_title", string.Empty, "label.common.save", "label.common.cancel",
                        vm)
                    {
                        LockedOrientation = PageOrientation
                    };
                }
                NotifyShowRenameDialog(dialogEditTextViewModel);
            }
            else
            {
                ShowLocalizedToast("work_manager.rename.multiple_items_selected", false);
            }
        }

        /// <summary>
        /// If the tag store is not ready yet, PrepareEditTags is handed to WaitForTagStore to run
        /// later instead of being called now.
        /// </summary>
        protected void EditItemTagsAction()
        {
            if(Model.IsTagStoreInitialized)
            {
                PrepareEditTags();
                return;
            }

            Model.WaitForTagStore(PrepareEditTags);
        }

        /// <summary>
        /// Each edit session starts with a new, empty list of added tags. That list is then carried
        /// through every add-tag round trip. With no tiles selected, nothing opens.
        /// </summary>
        private void PrepareEditTags()
        {
            SelectedTiles = Items.Where(item => item.IsSelected).ToList();
            List<WorkManagerListItem> items =
                SelectedTiles.Select(tile => tile.Item).ToList();
            if (SelectedTiles.Count > 0)
            {
                NotifySendFirebaseEvent("EditTags");
                EditItemTags(items, new List<TagItem>());
            }
        }

        /// <summary>
        /// One item gets a dialog with separate item and project sections. Several items get a
        /// merged dialog. The add-tag dialog re-enters here with the tags typed so far, so the tag
        /// dialog is rebuilt from scratch each time. An empty list opens nothing.
        /// </summary>
        protected void EditItemTags(List<WorkManagerListItem> items, List<TagItem> addedTags)
        {
            if (items.Count > 0)
            {
                DialogTagListViewModel dialogTagListViewModel;
                if (items.Count == 1)
                {
                    dialogTagListViewModel = BuildSingleItemTagDialog(items.First(), addedTags);
                }
                else
                {
                    dialogTagListViewModel = BuildMultiItemTagDialog(items, addedTags);
                }

                ShowTagDialog?.Invoke(this, dialogTagListViewModel);
            }
        }

        private void NotifyShowMoveToProjectDialog(YesNoDialogViewModel vm)
        {
            ShowMoveToProjectDialog?.Invoke(this, vm);
        }

        private void NotifyItemsConfirmationDialog(YesNoDialogViewModel vm)
        {
            ShowItemsConfirmationDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Asks for confirmation first. The dismiss action is empty, and only the confirm action
        /// calls DeleteItems.
        /// </summary>
        protected void DeleteItemsAction()
        {
            NotifySendFirebaseEvent("FileSettings_Delete");
            var dialog = new YesNoDialogViewModel(
                () => { },
                DeleteItems,
                "work_manager.delete.items_title",
                "work_manager.delete.items_text",
                "work_manager.dialog.cancel",
                "work_manager.dialog.confirm")
            {
                LockedOrientation = PageOrientation
            };
            NotifyItemsConfirmationDialog(dialog);
        }

        /// <summary>
        /// Re-reads the selection, stops the loader and deletes tile by tile. SelectItemsAction
        /// then keeps selection mode and recomputes the toolbar from the remaining tiles, and the
        /// loader restarts afterwards. With nothing selected, only a toast is shown.
        /// </summary>
        protected void DeleteItems()
        {
            SelectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (SelectedTiles.Count > 0)
            {
                Model.StopUpdateZalvalixFileList();
                foreach (WorkManagerListTile tile in SelectedTiles)
                {
                    TryDeleteItem(tile);
                }

                SelectItemsAction();
                Model.UpdateZalvalixFileList();
            }
            else
            {
                ShowLocalizedToast("work_manager.delete.no_item_selected", false);
            }
        }

        /// <summary>
        /// For a project, the tiles inside its directory are gathered before the project is
        /// deleted, and they are removed along with it. Sketches, scenes and sketch-on-photo items
        /// are deleted one by one. Any other list type gets no model call, but its tile is still
        /// removed. If an exception occurs, the name is logged and none of the tiles are removed;
        /// itemName starts empty so the log still works if reading Name fails.
        /// </summary>
        protected void TryDeleteItem(WorkManagerListTile tile)
        {
            var itemName = "";
            var fileItem = tile.Item;
            var tilesToDelete = new List<WorkManagerListTile> {tile};
            try
            {
                itemName = fileItem.Name;
                switch (fileItem.ListType)
                {
                    case WorkManagerListType.Project:
                        tilesToDelete.AddRange(GetProjectRelatedTiles(tile));
                        Model.DeleteProjectItem(fileItem);
                        break;
                    case WorkManagerListType.Sketch:
                    case WorkManagerListType.Scene:
                    case WorkManagerListType.SketchOnPhoto:
                        Model.DeleteItem(fileItem);
                        break;
                }

                foreach (WorkManagerListTile tileToDelete in tilesToDelete)
                {
                    Items.Remove(tileToDelete);
                    NotifyItemRemoved(tileToDelete.Id);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"Failed to delete item {itemName}", ex);
            }
        }

        /// <summary>
        /// Collects every other tile whose local path lies under the project's directory.
        /// GetDirectoryPath is evaluated once per tile.
        /// </summary>
        private List<WorkManagerListTile> GetProjectRelatedTiles(WorkManagerListTile projectTile)
        {
            var relatedTiles = new List<WorkManagerListTile>();
            foreach (WorkManagerListTile listTile in Items)
            {
                // The project tile itself is skipped because it is already in tilesToDelete. The
                // match is a prefix check on the project's directory plus a separator, so a sibling
                // project whose name starts with the same letters does not match.
                if (!listTile.Item.Id.Equals(projectTile.Item.Id))
                {
                    if (listTile.Item.LocalPath.StartsWith(Model.GetDirectoryPath(projectTile.Item) + Path.DirectorySeparatorChar))
                    {
                        relatedTiles.Add(listTile);
                    }
                }
            }

            return relatedTiles;
        }

        /// <summary>
        /// Inserts a project tile only if the item is a project list item, its file content is a
        /// project, and no existing tile belongs to the same project. The model computes the sorted
        /// position. The tile starts selected when its id is among the model's StartupActionItems,
        /// and it copies both selection-mode flags from the page.
        /// </summary>
        protected void CheckAndAddProjectTile(WorkManagerListItem listItem)
        {
            if (listItem is WorkManagerProjectListItem &&
                listItem.FileContent == DistoFileContents.Project &&
                !Items.Any(tile => tile.Item.IsSameProject(listItem.File)))
            {
                int position = Model.GetOrderedPositionInList(listItem, Items.ToList());
                var isSelected = Model.StartupActionItems?.Any(item => item.Id.Equals(listItem.Id)) ?? false;
                var tile = new WorkManagerListTile(
                    OnProjectClickAction,
                    SelectItemsAction,
                    listItem)
                {
                    IsSelectionMode = IsInSelectionMode,
                    IsSelected = isSelected,
                    IsSingleSelectionMode = Model.IsInSingleSelectionMode
                };
                Items.Insert(position, tile);
                NotifyInsertItem(position);
            }
        }

        /// <summary>
        /// Inserts a document tile only for plan documents, with duplicates checked by IsSameItem.
        /// A tap opens the sketch. Unlike project tiles, no single-selection flag is copied. The
        /// onlySingleDocs parameter has no effect on the code here.
        /// </summary>
        protected void CheckAndAddDocumentTile(WorkManagerListItem listItem, bool onlySingleDocs = false)
        {
            if (listItem is WorkManagerDocumentListItem && listItem.FileContent == DistoFileContents.Plan &&
                !Items.Any(tile => tile.Item.IsSameItem(listItem)))
            {
                int position = Model.GetOrderedPositionInList(listItem, Items.ToList());
                var isSelected = Model.StartupActionItems?.Any(item => item.Id.Equals(listItem.Id)) ?? false;
                var tile = new WorkManagerListTile(ActivateSketchAction, SelectItemsAction, listItem)
                {
                    IsSelectionMode = IsInSelectionMode,
                    IsSelected = isSelected,
                };
                Items.Insert(position, tile);
                NotifyInsertItem(position);
            }
        }

        /// <summary>
        /// The default toolbar is shown before the tiles are reset.
        /// </summary>
        protected void SelectionCancelAction()
        {
            ShowDefaultToolbar();
            DisableSelectionMode();
        }

        /// <summary>
        /// In single-selection mode a project tap picks the destination for a move. Otherwise it
        /// opens the project.
        /// </summary>
        protected void OnProjectClickAction(WorkManagerListItem item)
        {
            if (Model.IsInSingleSelectionMode)
            {
                ShowMoveProjectDialog(item, Model.CallerType);
            }
            else
            {
                ActivateProjectAction(item);
            }
        }

        /// <summary>
        /// Acts only on the project-list model with at least one selected item. With several items,
        /// the message gets only the target name; with one, it gets the item name and then the
        /// target name. Confirming runs MoveToProjectAction on a thread-pool task, so the move and
        /// its navigation run off the calling thread.
        /// </summary>
        public void ShowMoveProjectDialog(WorkManagerListItem item, WorkManagerListType goToPage)
        {
            if (Model is PageWorkManagerProjectListModel prModel && prModel.SelectedItems.Count > 0)
            {
                var itemNames = new List<string>();
                string messageKey;
                if (prModel.SelectedItems.Count > 1)
                {
                    messageKey = "work_manager.move_items_to_project_message";
                    itemNames.Add(item.Name);
                }
                else
                {
                    itemNames.Add(prModel.SelectedItems.ToList()[0].Name);
                    itemNames.Add(item.Name);
                    messageKey = "work_manager.move_to_project_message";
                }

                var dialogModel = new YesNoDialogViewModel(
                    () => { },
                    () =>
                    {
                        Task.Factory.StartNew(() => MoveToProjectAction(item, goToPage));
                    },
                    "work_manager.move_to_project",
                    messageKey,
                    "common.label.cancel",
                    "common.label.confirm", itemNames)
                {
                    LockedOrientation = PageOrientation
                };
                NotifyShowMoveToProjectDialog(dialogModel);
            }
        }

        private void ActivateProjectAction(WorkManagerListItem item)
        {
            // The current list type is passed along as the page the project was opened from.
            var args = new WorkManagerProjectArgs(item, Model.CurrentType);
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), args, true);
        }

        /// <summary>
        /// Finds the document matching the item id in the item's file; First throws if none
        /// matches. The P2P flag is true only on the project-list model. Grid-type sketches, 3D
        /// measure and sketch-on-photo each open their own page, and any other sketch type throws.
        /// </summary>
        protected void ActivateSketchAction(WorkManagerListItem item)
        {
            var prModel = Model as PageWorkManagerProjectListModel;
            bool isP2PVisible = prModel != null && prModel.P2PVIsible;
            
            Document document = item.File.Documents.First(d => d.Id.Equals(item.Id));
            var args = new ActivateSketchArgs(item.File, document.Id, isP2PVisible);
                IsOpenedSketch = true;
            switch (document.Sketch.SketchType)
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
        /// Marks the current project as modified, then opens the new-sketch tiles page for the
        /// project's file with no document id.
        /// </summary>
        protected void ActivateSketchActionFromProject()
        {
            Model.UpdateCurrentProjectLastModified();
            var arguments = new ActivateSketchArgs(Model.CurrentDirectory.File, null);
            AppContext.TryActivatePage(typeof(PageNewSketchTilesModel), arguments, false);
        }

        /// <summary>
        /// The item section holds the typed non-project tags followed by the item's own tags; only
        /// sketch kinds have any. The project section holds the typed project tags followed by the
        /// owning project's tags. The two add buttons reopen ShowAddTagDialog with Project or None
        /// context.
        /// </summary>
        private DialogTagListViewModel BuildSingleItemTagDialog(WorkManagerListItem item, List<TagItem> addedTags)
        {
            bool projectTagsEnabled = Model.ShowProjectTagEntries(item.File);
            bool itemTagsEnabled = Model.ShowItemTagEntry(item.File);

            WorkManagerListItem projectItem = Model.GetProjectItem(item.File);
            
            var tagsFromDialog = new List<TagItem>(addedTags.Where(tagItem => tagItem.Context != TagItemContext.Project));
            tagsFromDialog.AddRange(BuildItemTagList(item));
            
            var projectTagsFromDialog =
                new List<TagItem>(addedTags.Where(tagItem => tagItem.Context == TagItemContext.Project));
            projectTagsFromDialog.AddRange(BuildProjectTagList(projectItem));

            // The dialog returns every tag with its IsSelected state. UpdateTagsByItemType adds
            // selected tags and removes unselected ones. Example: the item has a and b, the user
            // deselects b and types c. The typed-tag phase adds c and a and removes b on the item,
            // then saves it. The removal phase then strips b again from the item, its project and
            // every listed item in that project.
            void DoneAction(IList<TagItem> tags)
            {
                var newTags = tags.Where(a => !a.IsSelected).ToList();
                // Tags still selected are not in this list; with nothing typed, only these
                // deselections are written back.
                if (addedTags.Any())
                {
                    List<TagItem> itemTags = tags.Where(tag => tag.Context != TagItemContext.Project).ToList();
                    List<TagItem> projectTags = tags.Where(tag => tag.Context == TagItemContext.Project).ToList();

                    // A selected project item gets no item-tag write-back; its tags go only
                    // through the project branch.
                    if (item.ListType != WorkManagerListType.Project)
                    {
                        if (itemTags.Any())
                        {
                            UpdateTagsByItemType(item, itemTags);

                            item.File.LastModifiedBy = Model.CurrentUserName;
                            Model.SaveZalvalixFile(item.File);
                        }
                    }

                    if (projectItem?.File != null)
                    {
                        if (projectTags.Any())
                        {
                            UpdateTagsByItemType(projectItem, projectTags);

                            projectItem.File.LastModifiedBy = Model.CurrentUserName;
                            Model.SaveZalvalixFile(projectItem.File);

                            // We need to update the tags of every item in the list that belongs to the project
                            foreach (WorkManagerListItem listItem in Items.Select(tile => tile.Item)
                                .Where(listItem => Model.HasSameProject(listItem, projectItem)).ToList())
                            {
                                UpdateTagsByItemType(listItem, projectTags);
                                Model.SaveZalvalixFile(listItem.File);
                            }
                        }
                    }
                }

                if (newTags.Any())
                {
                    UpdateTagsByItemType(item, newTags);
                    Model.SaveZalvalixFile(item.File);

                    if (projectItem?.File != null)
                    {
                        // We need to update the deleted tag of every item in the list that belongs to the project
                        UpdateTagsByItemType(projectItem, newTags);
                        projectItem.File.LastModifiedBy = Model.CurrentUserName;
                        Model.SaveZalvalixFile(projectItem.File);

                        List<WorkManagerListItem> workManagerListItems = Items.Select(tile => tile.Item)
                            .Where(listItem => Model.HasSameProject(listItem, projectItem)).ToList();
                        foreach (WorkManagerListItem listItem in workManagerListItems)
                        {
                            UpdateTagsByItemType(listItem, newTags);
                            Model.SaveZalvalixFile(listItem.File);
                        }
                    }
                }
            }

            return new DialogTagListViewModel(
                "work_manager.tag.edit_tags",
                "work_manager.tag.project_tags",
                "work_manager.tag.item_tags",
                "work_manager.tag.done",
                "work_manager.tag.add_tag",
                "work_manager.tag.add_tag",
                projectTagsFromDialog, tagsFromDialog, DoneAction, 
                () => ShowAddTagDialog(new List<WorkManagerListItem> {item}, addedTags, WorkManagerListType.Project),
                () => ShowAddTagDialog(new List<WorkManagerListItem> {item}, addedTags, WorkManagerListType.None),
                projectTagsEnabled, itemTagsEnabled)
            {
                LockedOrientation = PageOrientation
            };
        }

        /// <summary>
        /// Gathers sketch documents from the sketch-type selections, projects from the project
        /// selections, and the projects related to those sketches. Their tags are merged into one
        /// dialog.
        /// </summary>
        private DialogTagListViewModel BuildMultiItemTagDialog(List<WorkManagerListItem> items, List<TagItem> addedTags)
        {
            List<DistoFile> sketchFiles = items.Where(item => item.ListType == WorkManagerListType.Sketch || item.ListType == WorkManagerListType.SketchOnPhoto).Select(item => item.File).ToList();
            List<Document> documents = sketchFiles.Select(file => file.Documents.First()).ToList();
            List<Project> projects = items
                .Where(item => item.ListType == WorkManagerListType.Project || item.File.Content == DistoFileContents.Project)
                .Select(item => item.File).ToList()
                .Select(file => file.Project).ToList();
            List<WorkManagerListItem> projectRelatedItems = Model.GetRelatedDocumentProjects(sketchFiles);
            
            // We need to check, if the selected items differ from each other
            // Therefore we filter out the ones of duplicate ids
            projects.AddRange(projectRelatedItems.Select(item => item.File.Project));
            // Example: two sketches from one project plus that project selected contribute the
            // same project three times; grouping by id leaves one.
            projects = projects.GroupBy(project => project.Id).Select(grouping => grouping.First()).ToList();
            
            Model.GetMultipleItemTags(documents, new List<Scene>(), out IList<TagItem> itemTags, out IList<TagItem> geometryTags);
            Model.GetMultipleProjectTags(projects, out IList<TagItem> projectTags, out IList<TagItem> projectGeometryTags);
            
            // Each section is enabled only if there is something for it: the project section needs
            // at least one project, the item section at least one sketch document.
            bool isProjectTagsEnabled = projects.Any();
            bool isItemTagsEnabled = documents.Any();

            var relatedProjectItems = new List<WorkManagerListItem>();
            relatedProjectItems.AddRange(projectRelatedItems);
            relatedProjectItems = relatedProjectItems.GroupBy(item => item.Id).Select(grouping => grouping.First()).ToList();

            // Typed tags are appended to the merged lists, so they show in the dialog as already
            // selected.
            foreach (TagItem addedTag in addedTags)
            {
                if (addedTag.Context == TagItemContext.Project)
                {
                    projectTags.Add(addedTag);
                }
                else
                {
                    itemTags.Add(addedTag);
                }
            }

            // Applies typed tags, then removals, then saves, while a progress circle reports
            // "counter of count". Example with three items: the circle shows 1/3, then before each
            // save 1/3, 2/3 and 3/3. The finally block hides the circle even when an update
            // throws.
            void DoneAction(IList<TagItem> tagsFromDialog)
            {
                try
                {
                    int counter = 1;
                    int count = items.Count;
                    Model.ShowProgressCircle("work_manager.tag.update_items", new[] { counter.ToString(),
                        count.ToString() });
                    // Document-context tags go to every selected non-project item. Each
                    // project-context tag rewrites all project tags from the dialog onto every
                    // related project and its listed items, and adds itself to every selected user
                    // project.
                    foreach (TagItem addedTag in addedTags)
                    {
                        if (addedTag.Context == TagItemContext.Document)
                        {
                            // Added item tags needs to be updated for every tile
                            foreach (var listItem in items.Where(item => item.FileContent != DistoFileContents.Project)) // Exclude user projects
                            {
                                UpdateTagsByItemType(listItem, new List<TagItem> {addedTag});
                            }
                        }
                        else if (addedTag.Context == TagItemContext.Project)
                        {
                            // Added project tags needs to be updated for any scene or sketch that belongs
                            // to the updated related project list
                            foreach (WorkManagerListItem relatedProjectItem in relatedProjectItems)
                            {
                                UpdateTagsByItemType(relatedProjectItem,
                                    tagsFromDialog.Where(tag => tag.Context == TagItemContext.Project).ToList());
                                Model.SaveZalvalixFile(relatedProjectItem.File);
                                foreach (var listItem in Items.Select(tile => tile.Item).ToList().Where(
                                    listItem => Model.HasSameProject(listItem, relatedProjectItem)))
                                {
                                    UpdateTagsByItemType(listItem, tagsFromDialog);
                                }
                            }

                            // Added project tags needs to be updated for every selected user project
                            foreach (WorkManagerListItem listItem in items.Where(
                                item => item.FileContent == DistoFileContents.Project))
                            {
                                listItem.File.LastModifiedBy = Model.CurrentUserName;
                                UpdateTagsByItemType(listItem, new List<TagItem> {addedTag});
                            }
                        }
                    }

                    // Unselected tags are removals. Item and project removals are both applied to
                    // every selected item, and project removals are also applied to every related
                    // project, which is saved straight away.
                    var itemTagsFromDialog = tagsFromDialog.Where(tag => !tag.IsSelected && tag.Context != TagItemContext.Project).ToList();
                    var projectTagsFromDialog =
                        tagsFromDialog.Where(tag => !tag.IsSelected && tag.Context == TagItemContext.Project).ToList();

                    // Unselected tags need to be update for every tile
                    foreach (WorkManagerListItem listItem in items)
                    {
                        UpdateTagsByItemType(listItem, itemTagsFromDialog);
                        UpdateTagsByItemType(listItem, projectTagsFromDialog);
                    }

                    foreach (WorkManagerListItem relatedProjectItem in relatedProjectItems)
                    {
                        UpdateTagsByItemType(relatedProjectItem, projectTagsFromDialog);
                        Model.SaveZalvalixFile(relatedProjectItem.File);
                    }

                    if (itemTagsFromDialog.Any() || projectTagsFromDialog.Any() ||
                                                  addedTags.Any()) //Only save, when there is a change
                    {
                        foreach (WorkManagerListItem listItem in items)
                        {
                            Model.ShowProgressCircle("work_manager.tag.update_items", new[] { counter.ToString(),
                                count.ToString() });
                            counter++;
                            Model.SaveZalvalixFile(listItem.File);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                finally
                {
                    Model.HideProgressCircle();
                }
            }

            return new DialogTagListViewModel(
                "work_manager.tag.edit_tags",
                "work_manager.tag.project_tags",
                "work_manager.tag.item_tags",
                "work_manager.tag.done",
                "work_manager.tag.add_tag",
                "work_manager.tag.add_tag",
                DoneAction,
                () => ShowAddTagDialog(items, addedTags, WorkManagerListType.Project),
                () => ShowAddTagDialog(items, addedTags, WorkManagerListType.None),
                itemTags.ToList(),
                geometryTags.ToList(),
                projectTags.ToList(),
                projectGeometryTags.ToList(),
                isProjectTagsEnabled,
                isItemTagsEnabled)
            {
                LockedOrientation = PageOrientation
            };
        }

        /// <summary>
        /// The add-tag dialog offers the model's global tags. Done adds the tag and reopens the tag
        /// dialog. Cancel reopens it with the typed tags unchanged, so those tags survive a
        /// cancelled add.
        /// </summary>
        private void ShowAddTagDialog(List<WorkManagerListItem> items, List<TagItem> addedTags,
            WorkManagerListType type)
        {
            void DoneAction(string tagName)
            {
                AddTag(items, addedTags, type, tagName);
            }

            void Cancel()
            {
                EditItemTags(items, addedTags);
            }

            var dialogModel = new DialogAddTagViewModel(
                "work_manager.tag.add_tag",
                "work_manager.tag.enter_tag",
                "work_manager.tag.done",
                "work_manager.tag.cancel",
                Model.GetGlobalTags(),
                AppContext.TextLocalization,
                DoneAction, Cancel)
            {
                LockedOrientation = PageOrientation
            };
            OnShowAddTagDialog?.Invoke(this, dialogModel);
        }

        /// <summary>
        /// A Project type gives project context; anything else gives document context. The new tag
        /// starts selected, so UpdateTagsByItemType will add it. A null or empty name adds nothing,
        /// and the tag dialog is not reopened.
        /// </summary>
        private void AddTag(List<WorkManagerListItem> items, List<TagItem> addedTags, WorkManagerListType type,
            string tagName)
        {
            if (!string.IsNullOrEmpty(tagName))
            {
                var tagItem = new TagItem
                {
                    Context = (type == WorkManagerListType.Project ? TagItemContext.Project : TagItemContext.Document),
                    Tag = tagName,
                    IsSelected = true,
                    IsDifferent = false
                };
                addedTags.Add(tagItem);
                EditItemTags(items, addedTags);
            }
        }
        private List<TagItem> BuildProjectTagList(WorkManagerListItem item)
        {
            // Null-conditional access passes a null project when the item or its file is missing.
            return Model.GetTagsForProject(item?.File?.Project);
        }

        /// <summary>
        /// Only sketch and sketch-on-photo items have document tags. Projects, scenes and other
        /// types get an empty list.
        /// </summary>
        private List<TagItem> BuildItemTagList(WorkManagerListItem item)
        {
            if (item.ListType == WorkManagerListType.Sketch || item.ListType == WorkManagerListType.SketchOnPhoto)
            {
                return Model.GetTagsForDocument(item.File.Documents.First(d => d.Id.Equals(item.Id)));
            }

            return new List<TagItem>();
        }

        /// <summary>
        /// Maps each sort type to its toolbar icon. Any other value throws, so a new sort type
        /// needs an icon here before it can appear in the sort menu.
        /// </summary>
        protected int GetIcon(EWorkManagerSortType type)
        {
            switch (type)
            {
                case EWorkManagerSortType.LastUpdatedAsc:
                    return GetImageId("ic_sort_last_updated_asc");
                case EWorkManagerSortType.LastUpdatedDesc:
                    return GetImageId("ic_sort_last_updated_desc");
                case EWorkManagerSortType.AlphabeticallyAsc:
                    return GetImageId("ic_sort_alphabetical_asc");
                case EWorkManagerSortType.AlphabeticallyDesc:
                    return GetImageId("ic_sort_alphabetical_desc");
                case EWorkManagerSortType.ChronologicallyAsc:
                    return GetImageId("ic_sort_chrono_asc");
                case EWorkManagerSortType.ChronologicallyDesc:
                    return GetImageId("ic_sort_chrono_desc");
                default:
                    throw new Exception($"No Icon available for the type: {type}");
            }
        }

        public void WaitForModel()
        {
            Model.WaitForModel();
        }

        /// <summary>
        /// Adds each selected tag and removes each unselected one, dispatched by the file's content
        /// kind. Plan and Document share one path. Scenes and documents are looked up by the item
        /// id, and First throws if none matches. Other content kinds are skipped. Nothing is saved
        /// here; callers call SaveZalvalixFile themselves.
        /// </summary>
        private void UpdateTagsByItemType(WorkManagerListItem item, IList<TagItem> tags)
        {
            foreach (TagItem tag in tags)
            {
                if (tag.IsSelected)
                {
                    switch (item.File.Content)
                    {
                        case DistoFileContents.Project:
                            Model.AddProjectTag(item.File.Project, tag.Tag);
                            break;
                        case DistoFileContents.Scene:
                            Model.AddSceneTag(item.File.Scenes.First(s => s.Id.Equals(item.Id)), tag.Tag);
                            break;
                        case DistoFileContents.Plan: // fall through
                        case DistoFileContents.Document:
                            Model.AddDocumentTag(item.File.Documents.First(d => d.Id.Equals(item.Id)), tag.Tag);
                            break;
                    }
                }
                else
                {
                    switch (item.File.Content)
                    {
                        case DistoFileContents.Project:
                            Model.RemoveProjectTag(item.File.Project, tag.Tag);
                            break;
                        case DistoFileContents.Scene:
                            Model.RemoveSceneTag(item.File.Scenes.First(s => s.Id.Equals(item.Id)), tag.Tag);
                            break;
                        case DistoFileContents.Plan: // fall through
                        case DistoFileContents.Document:
                            Model.RemoveDocumentTag(item.File.Documents.First(d => d.Id.Equals(item.Id)), tag.Tag);
                            break;
                    }
                }
            }
        }
    }
}
