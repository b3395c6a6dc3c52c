/*
 * Drives the point-to-point 3D measurement sketch page: it builds the point, line and secure-point
 * buttons, a three-tab sketch toolbar and an export submenu, and keeps them in step with the
 * model's P2P controller state. The constructor creates the buttons and the inner
 * SketchP2PMeasure3DViewModel, SetModel creates the export helper, and SetSketchViewModel hands
 * the model's sketch pieces to the inner view model. SetupBinding subscribes to four model events
 * that ReleaseBinding removes again, and data changes refresh the inner view model before the UI.
 * The export submenu list is created during SetupToolbar and refilled on every EvaluateToolbar
 * from purchase state and app configuration.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils.Exceptions;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P
{
    public class PageSketchP2PMeasure3DViewModelBase : PageSketchP2PViewModelBase<PageSketchP2PMeasure3DModel>, IExportPageViewModel
    {
        /// <summary>
        /// Created once in the constructor; it receives the model's sketch, layer, view area, map,
        /// settings and controller in SetSketchViewModel and is refreshed through HandleDataChanged
        /// on camera updates and data changes.
        /// </summary>
        private readonly SketchP2PMeasure3DViewModel _measure3DViewModel;
        /// <summary>
        /// The point and line buttons get their selection, icon and visibility from UpdateFunction,
        /// and their visibility again from EvaluateButtonVisibility.
        /// </summary>
        private ActionButtonViewModelBase _btnPointViewModel;
        private ActionButtonViewModelBase _btnLineViewModel;

        public ActionButtonViewModelBase BtnPointViewModel
        {
            get { return _btnPointViewModel; }
        }

        public ActionButtonViewModelBase BtnLineViewModel
        {
            get { return _btnLineViewModel; }
        }

        public SketchP2PMeasure3DViewModel SketchP2PMeasure3DViewModel
        {
            get { return _measure3DViewModel; }
        }

        /// <summary>
        /// The same list instance is passed as SubItems of the export toolbar item, so it is
        /// refilled in place rather than replaced; it stays null until
        /// SetupMeasure3DDefaultToolbarItems runs.
        /// </summary>
        private List<IToolbarItemViewModelBase> _exportToolBarItems;
        /// <summary>
        /// Built in SetModel, so the export actions depend on a model having been set first.
        /// </summary>
        private JarvisExportHelper _jarvisExportHelper;

        /// <summary>
        /// The button actions read Model only when pressed, so they can be built here before any
        /// model exists.
        /// </summary>
        public PageSketchP2PMeasure3DViewModelBase()
        {
            _measure3DViewModel = new SketchP2PMeasure3DViewModel();
            SetupButtons();
            SetupSecureStationToolbar();
        }

        public void RemoveGestures()
        {
        }

        protected override string GetScreenTitle()
        {
            return string.Empty;
        }

        /// <summary>
        /// UpdateUi can throw while the sketch is still loading; the exception is only logged, and
        /// OnSketchLoaded calls UpdateUi again once loading completes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            try
            {
                UpdateUi();
            }
            catch (Exception e)
            {
                Logger.Warn("Could not update ui - can also be related to not ready loaded sketch, will be done async", e);
            }
        }

        public override void UpdateCamera()
        {
            _measure3DViewModel.HandleDataChanged();
        }

        /// <summary>
        /// base.SetModel runs first so that Model already holds the new model; the helper is then
        /// rebuilt against it.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            _jarvisExportHelper = new JarvisExportHelper(Model, this, InAppPurchaseHelper.Instance());
        }

        protected override void SetSketchViewModel()
        {
            _measure3DViewModel.SetModel(Model.DrawingSketchModel, Model.SketchLayer, Model.ViewArea, Model.MapHandler,
                Model.SettingsService, Model.P2PController);
        }

        /// <summary>
        /// The inner view model is refreshed before UpdateUi so the UI reads the updated
        /// measurement state.
        /// </summary>
        protected override void OnDataChanged(object sender, EventArgs e)
        {
            _measure3DViewModel.HandleDataChanged();
            UpdateUi();
        }

        /// <summary>
        /// The export item is added last, after the additional sketch toolbar and the default
        /// toolbar items have been set up.
        /// </summary>
        protected sealed override void SetupToolbar()
        {
            base.SetupToolbar();
            SetAdditionalSketchToolbar();
            SetupDefaultToolbarItems();
            SetupMeasure3DDefaultToolbarItems();
        }

        /// <summary>
        /// Each handler subscribed here is removed in ReleaseBinding, which unsubscribes before
        /// calling the base release, mirroring this order.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();
            Model.SketchLoaded += OnSketchLoaded;
            Model.DisplayExportInfoDialog += OnDisplayExportInfoDialog;

            Model.FunctionUpdated += OnFunctionUpdated;
            Model.HorizontalAxesDefined += OnHorizontalAxesDefined;
        }

        public override void ReleaseBinding()
        {
            Model.SketchLoaded -= OnSketchLoaded;
            Model.DisplayExportInfoDialog -= OnDisplayExportInfoDialog;

            Model.FunctionUpdated -= OnFunctionUpdated;
            Model.HorizontalAxesDefined -= OnHorizontalAxesDefined;

            base.ReleaseBinding();
        }

        /// <summary>
        /// Does nothing unless the sketch is editable. The line icon shows ic_line_6 while a line
        /// can be finished and ic_line_4 otherwise; the secure-point icon switches between confirm
        /// and do in the same way.
        /// </summary>
        protected override void UpdateFunction()
        {
            if (Model.CanEditSketch)
            {
                base.UpdateFunction();
                _btnPointViewModel.Selected = Model.P2PController.PointFunctionSelected;
                _btnLineViewModel.Selected = Model.P2PController.LineFunctionSelected;
                if (Model.P2PController.LineCanFinish)
                {
                    _btnLineViewModel.ImageResource = GetImageId("ic_line_6");
                }
                else
                {
                    _btnLineViewModel.ImageResource = GetImageId("ic_line_4");
                }

                if (Model.P2PController.SecurePointCanFinish)
                {
                    BtnSecurePointViewModel.ImageResource = GetImageId("ic_confirm_location");
                }
                else
                {
                    BtnSecurePointViewModel.ImageResource = GetImageId("ic_do_location");
                }

                // Point and line buttons are hidden while either the secure-point or the
                // relocation function is active.
                var visible = Model.P2PController.SecurePointFunctionSelected ||
                              Model.P2PController.RelocationFunctionSelected;
                _btnPointViewModel.Visibility = BoolToVisibility(!visible);
                _btnLineViewModel.Visibility = BoolToVisibility(!visible);
            }
        }

        protected sealed override void SetAdditionalSketchToolbar()
        {
            // Do not call base method since it would override this toolbar
            ItemP2PViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.p2p_measure", Selected = true
            };
            // The sketch tab does nothing when pressed and is hidden by
            // EvaluateAdditionalSketchToolbar.
            ItemSketchViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.sketch",
                Action = _ => { }
            };
            // Logs a View_3D event and opens the 3D page of the sketch-and-doc module.
            Item3DViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.3d", Action = _ =>
                {
                    SendFirebaseEventWithLocationInApp("View_3D");
                    AppContext.TryActivateModulePage(typeof(ModuleSketchAndDocModel), typeof(PageSketch3DModel),
                        ActivationArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Closing the onboarding re-enables the bottom toolbar after the base close handling.
        /// </summary>
        protected override void OnboardingCloseBtnAction()
        {
            base.OnboardingCloseBtnAction();
            NotifyBottomToolbarEnabled();
        }

        /// <summary>
        /// Registers two onboarding steps, only when onboardings should be shown and the sketch is
        /// editable. The first step carries the switch that stores the show-onboardings preference.
        /// </summary>
        protected override void CreateNavigationOnboardingViewModel()
        {
            if (Model.ShouldShowOnboardingsDialog && Model.CanEditSketch)
            {
                var viewModelsOnboarding = new List<OnboardingDialogViewModel>
                {
                    new OnboardingDialogViewModel
                    {
                        TitleTextId = "onboarding.p2p_measure3d_area.calculation.title",
                        DescriptionTextId = "onboarding.p2p_measure3d_area.calculation.description",
                        PositiveBtnText = "onboarding.button.next",
                        ResourceImageId = GetImageId("onboarding_p2p_area_calculation"),
                        PositiveBtnAction = OnboardingPositiveBtnAction,
                        IsFirstOnboardingDialog = true,
                        OnSwitchChangedAction = OnSwitchChangedAction,
                        CloseBtnAction = OnboardingCloseBtnAction
                    },
                    new OnboardingDialogViewModel
                    {
                        TitleTextId = "onboarding.p2p_measure3d.define_plane.title",
                        DescriptionTextId = "onboarding.p2p_measure3d.define_plane.description",
                        PositiveBtnText = "onboarding.button.lets_go",
                        ResourceImageId = GetImageId("onboarding_p2p_coordinate_system"),
                        PositiveBtnAction = () =>
                        {
                            // Clearing the presented dialog and re-enabling the toolbar makes the
                            // final button end the onboarding the same way the close button does.
                            PresentedOnboardingDialog = null;
                            NotifyBottomToolbarEnabled();
                        },
                        IsLastOnboardingDialog = true,
                        CloseBtnAction = OnboardingCloseBtnAction
                    }
                };

                NavigationOnboardingViewModel.Instance.SetNavigationOnboardingViewModel(viewModelsOnboarding,
                    ActiveModule.CurrentSketchType);
            }
        }

        /// <summary>
        /// The switch value is persisted through the model, so turning it off controls whether
        /// later visits show the onboarding.
        /// </summary>
        private void OnSwitchChangedAction(bool enabled)
        {
            Model.SetShowOnboardings(enabled);
        }

        private void OnSketchLoaded(object sender, EventArgs e)
        {
            UpdateUi();
        }

        /// <summary>
        /// With CanEditSketch true and the secure-point function selected, defaultState is false:
        /// point, line and area are hidden and only the secure-point button shows. The distance
        /// button follows its own rule.
        /// </summary>
        protected override void EvaluateButtonVisibility()
        {
            var defaultState = Model.CanEditSketch &&
                               !Model.P2PController.SecurePointFunctionSelected &&
                               !Model.P2PController.RelocationFunctionSelected;
            BtnPointViewModel.Visibility = BoolToVisibility(defaultState);
            BtnLineViewModel.Visibility = BoolToVisibility(defaultState);
            BtnAreaViewModel.Visibility = BoolToVisibility(defaultState);
            BtnDistViewModel.Visibility = BoolToVisibility(EvaluateDistBtnBoolVisibility());
            BtnSecurePointViewModel.Visibility =
                BoolToVisibility(Model.P2PController.SecurePointFunctionSelected);
        }

        /// <summary>
        /// In secure-point or relocation mode, undo shows if either kind of undo is possible and
        /// the relocation toolbar replaces the default one. Otherwise undo follows edit rights and
        /// each relocation entry follows its permission.
        /// </summary>
        protected override void EvaluateToolbar()
        {
            if (Model.P2PController.SecurePointFunctionSelected ||
                Model.P2PController.RelocationFunctionSelected)
            {
                UndoToolbarButton.Visibility =
                    BoolToVisibility(Model.P2PController.CanUndoRelocation || Model.P2PController.CanUndoSecureStation);
                Toolbar.SetViewModel(RelocationStationToolbar);
            }
            else
            {
                UndoToolbarButton.Visibility = BoolToVisibility(Model.CanEditSketch);
                StartRelocationToolbarItem.Visibility = BoolToVisibility(Model.CanDoRelocation);
                StartSecureLocationToolbarItem.Visibility = BoolToVisibility(Model.CanDoSecureLocation);
                RelocationToolbarItem.Visibility =
                    BoolToVisibility(Model.CanDoRelocation || Model.CanDoSecureLocation);
                Toolbar.SetViewModel(DefaultToolbar);
            }

            // Export items are rebuilt in both branches, before Toolbar.Update redraws.
            UpdateExportToolBarItems();
            Toolbar.Update();
        }

        /// <summary>
        /// Only the P2P tab is shown; the sketch and 3D tabs are always hidden on this page.
        /// </summary>
        protected override void EvaluateAdditionalSketchToolbar()
        {
            ItemP2PViewModel.Visibility = VisibilityStates.Visible;
            ItemSketchViewModel.Visibility = BoolToVisibility(false);
            Item3DViewModel.Visibility = BoolToVisibility(false);
        }

        /// <summary>
        /// Rebuilds the export submenu. Each item is marked EnabledPurchase when its functionality
        /// is not purchased: PDF depends on JpgPdfExport, while DXF and DWG both depend on
        /// CadExport.
        /// </summary>
        private void UpdateExportToolBarItems()
        {
            // The app context is registered with the purchase helper before its purchase state is
            // queried.
            InAppPurchaseHelper.Instance().AddAppContext(AppContext);
            var isExportPurchased =
                InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.JpgPdfExport);
            var isExportPurchisedAdvanced =
                InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport);
            var configData = AppConfigManager.AppConfig.ConfigData;
            var dividerPdfDxf = new ToolbarDividerViewModel();
            var exportPcmLite =
                new App.Droid.Controls.Toolbar.ToolbarImageTextItem.ToolbarImageTextItemViewModel(
                    SketchDrawToolbarToolEnum.ExportPdfPro, "export.pdf.pro", GetImageId("ic_export_pdf"))
                {
                    EnabledPurchase = !isExportPurchased,
                    Action = ProExportToPdf
                };
            var exportRawdxf = new App.Droid.Controls.Toolbar.ToolbarImageTextItem.ToolbarImageTextItemViewModel(
                SketchDrawToolbarToolEnum.ExportRawDxf, "sketch.draw.button.export_to_rawdxf",
                GetImageId("ic_export_dxf"))
            {
                EnabledPurchase = !isExportPurchisedAdvanced,
                Action = ExportToRawDdxf
            };
            var exportRawdwg = new App.Droid.Controls.Toolbar.ToolbarImageTextItem.ToolbarImageTextItemViewModel(
                SketchDrawToolbarToolEnum.ExportRawDwg, "sketch.draw.button.export_to_rawdwg",
                GetImageId("ic_export_dwg"))
            {
                EnabledPurchase = !isExportPurchisedAdvanced,
                Action = ExportToRawDdwg
            };

            // With pdf and dwg included but dxf not, the result is pdf then dwg with no divider,
            // since each divider needs both of its neighbours. With all three included, the single
            // divider instance is added twice.
            _exportToolBarItems.Clear();
            if (configData.IncludedExport.GetValueOrDefault("pdfProExport"))
            {
                AddExportItem(exportPcmLite, true);
            }

            AddExportItem(dividerPdfDxf, IsDividerBetweenPdfAndDxfExportVisible(configData));
            if (configData.IncludedExport.GetValueOrDefault("dxfRowExport"))
            {
                AddExportItem(exportRawdxf, true);
            }
            
            AddExportItem(dividerPdfDxf, isDividerBetweenDxfAndDwgExportVisible(configData));
            if (configData.IncludedExport.GetValueOrDefault("dwgRowExport"))
            {
                AddExportItem(exportRawdwg, true);
            }
        }

        /// <summary>
        /// Each export passes its own event name string to the helper.
        /// </summary>
        private void ProExportToPdf()
        {
            _jarvisExportHelper.ProExportToPdf("Tools_PDFexport");
        }
        
        private void ExportToRawDdxf()
        {
            _jarvisExportHelper.ExportTo3DDdxf("Tools_RawDxfExport");
        }

        private void ExportToRawDdwg()
        {
            _jarvisExportHelper.ExportTo3DDdwg("Tools_RawDwgExport");
        }

        /// <summary>
        /// True only when both the DXF and the DWG exports are included, so a divider never sits
        /// next to a missing item.
        /// </summary>
        private static bool isDividerBetweenDxfAndDwgExportVisible(AppConfigurationData configData)
        {
            return configData.IncludedExport.GetValueOrDefault("dxfRowExport") &&
                   configData.IncludedExport.GetValueOrDefault("dwgRowExport");
        }

        /// <summary>
        /// True only when both the PDF and the DXF exports are included.
        /// </summary>
        private static bool IsDividerBetweenPdfAndDxfExportVisible(AppConfigurationData configData)
        {
            return configData.IncludedExport.GetValueOrDefault("pdfProExport") &&
                   configData.IncludedExport.GetValueOrDefault("dxfRowExport");
        }

        private void AddExportItem(IToolbarItemViewModelBase item, bool shouldAddItem)
        {
            if (shouldAddItem)
            {
                _exportToolBarItems.Add(item);
            }
        }

        /// <summary>
        /// The UpdateUserInfo case shows a yes/no dialog given args.NoAction and an action that
        /// opens the user settings page, which carries args.YesAction to run after returning. The
        /// ExportConfirmation case runs YesAction directly, with no dialog. Any other type is
        /// ignored.
        /// </summary>
        private void OnDisplayExportInfoDialog(object sender, ExportInfoDialogEventArgs args)
        {
            switch (args.Type)
            {
                case ExportInfoDialogType.UpdateUserInfo:
                {
                    var yesNoDialog = new YesNoDialogViewModel(
                        args.NoAction,
                        () => AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel),
                            typeof(PageSettingsUserModel),
                            new SettingsUserModalArgs {ActionAfterReturn = args.YesAction}), "export.dialog.user_info_missing",
                        "export.dialog.enter_user_info", "export.dialog.do_it_later", "export.dialog.ok");
                    NotifyShowYesNoDialog(yesNoDialog);
                    break;
                }
                case ExportInfoDialogType.ExportConfirmation:
                {
                    args.YesAction?.Invoke();
                    break;
                }
            }
        }

        /// <summary>
        /// The list is created even when export is not visible, so later calls to
        /// UpdateExportToolBarItems always have a list to clear.
        /// </summary>
        private void SetupMeasure3DDefaultToolbarItems()
        {
            _exportToolBarItems = new List<IToolbarItemViewModelBase>();
            if (IsExportVisible())
            {
                DefaultToolbar.AddRightItem(new App.Droid.Controls.Toolbar.ToolbarImageTextItem.ToolbarImageTextItemViewModel(
                    SketchDrawToolbarToolEnum.Export, "document.button.export", GetImageId("ic_export"))
                {
                    SubItems = _exportToolBarItems
                });
            }
        }

        /// <summary>
        /// Each button logs an analytics event and then hands the press to the P2P controller.
        /// </summary>
        private void SetupButtons()
        {
            _btnPointViewModel = new ActionButtonViewModelBase
            {
                TextId = "sketch.p2p.point",
                Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("Point");
                    Model.P2PController.HandlePointButton();
                }
            };

            _btnLineViewModel = new ActionButtonViewModelBase
            {
                TextId = "sketch.p2p.line",
                Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("Line");
                    Model.P2PController.HandleLineButton();
                }
            };

            BtnSecurePointViewModel = new ActionButtonViewModelBase
            {
                TextId = "sketch.p2p.secure_point",
                Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("SecurePoint");

                    // Too few secure points produce a warning and a toast. Any other failure is
                    // logged as an error and swallowed, so a failed press never escapes the button
                    // action.
                    try
                    {
                        Model.P2PController.HandleSecurePointButton();
                    }
                    catch (NotEnoughSecurePointsException e)
                    {
                        Logger.Warn(e.Message);
                        ShowLocalizedToast("sketch.p2p.secure_points.error.not_enough_secure_points", false);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Can't handle secure point button", e);
                    }
                }
            };
        }

        /// <summary>
        /// Re-applies button selection, icons and visibility whenever the model reports a function
        /// change.
        /// </summary>
        private void OnFunctionUpdated(object sender, EventArgs e)
        {
            UpdateFunction();
        }

        /// <summary>
        /// The toast confirms that the horizontal axes are now defined.
        /// </summary>
        private void OnHorizontalAxesDefined(object sender, EventArgs e)
        {
            ShowLocalizedToast("sketch.p2p.measure_3d.horizontal_axes_defined", true);
        }
    }
}
