/*
 * Presents the point-to-point measuring page for a plan or facade sketch. It builds the point,
 * line and secure-point buttons, whose actions log an analytics event and then call the model's
 * P2P controller. After data changes or a resume, it reads the controller's selection and
 * capability flags to choose which buttons and toolbar are shown. For an editable facade sketch it
 * also builds a four-step onboarding sequence, hands it to the shared navigation onboarding
 * object, and steps through it.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvatia.Framework.Common;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P
{
    /// <summary>
    /// Concrete page model over PageJarvisP2PModel, which supplies SketchService, P2PController and
    /// the capability flags read throughout.
    /// </summary>
    public class PageMeasurePlanAndFacadeViewModelBase : PageSketchP2PViewModelBase<PageJarvisP2PModel>
    {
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

        /// <summary>
        /// Buttons are created before the secure-station toolbar is set up, so the secure-point
        /// button exists when that setup runs.
        /// </summary>
        public PageMeasurePlanAndFacadeViewModelBase()
        {
            SetupButtons();
            SetupSecureStationToolbar();
        }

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

            // Assigns the inherited secure-point button rather than a private field, so the base
            // class sees the same instance.
            BtnSecurePointViewModel = new ActionButtonViewModelBase()
            {
                TextId = "sketch.p2p.secure_point",
                Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("SecurePoint");

                    // Without enough measured points for a secure location, the controller is not
                    // called and the user is asked to measure more points.
                    if (Model.CanDoSecureLocation)
                    {
                        try
                        {
                            Model.P2PController.HandleSecurePointButton();
                        }
                        catch (NotEnoughSecurePointsException ex)
                        {
                            Logger.Warn(ex.Message);
                            ShowLocalizedToast("sketch.p2p.secure_points.error.not_enough_secure_points", false);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Can't handle secure point button", ex);
                        }
                    }
                    else
                    {
                        ShowLocalizedToast("sketch.p2p.relocation.measure_more_points", false);
                    }
                }
            };
        }

        /// <summary>
        /// Sealed so subclasses cannot change the order: base toolbar first, then the extra sketch
        /// toolbar, then the default items.
        /// </summary>
        protected sealed override void SetupToolbar()
        {
            base.SetupToolbar();
            SetAdditionalSketchToolbar();
            SetupDefaultToolbarItems();
        }

        protected override string GetScreenTitle()
        {
            // Only a facade sketch gets the facade title; every other sketch type falls back to
            // the plan title.
            return Model.SketchService.ActiveSketch.SketchType == SketchType.ObjectMeasureFacade
                ? "menu.measure_facade"
                : "menu.measure_plan";
        }

        protected override void UpdateFunction()
        {
            base.UpdateFunction();
            _btnPointViewModel.Selected = Model.P2PController.PointFunctionSelected;
            _btnLineViewModel.Selected = Model.P2PController.LineFunctionSelected;

            // The line icon switches to the variant used when the controller reports that the
            // current line can be finished.
            if (Model.P2PController.LineCanFinish)
            {
                _btnLineViewModel.ImageResource = GetImageId("ic_line_6");
            }
            else _btnLineViewModel.ImageResource = GetImageId("ic_line_4");

            // While secure-point or relocation mode is active, point and line are hidden so only
            // that mode's controls stay usable.
            var p2pFunctionOn = Model.P2PController.SecurePointFunctionSelected || Model.P2PController.RelocationFunctionSelected;
            _btnPointViewModel.Visibility = BoolToVisibility(!p2pFunctionOn);
            _btnLineViewModel.Visibility = BoolToVisibility(!p2pFunctionOn);
        }

        protected override void CreateNavigationOnboardingViewModel()
        {
            // Plan sketches take their steps from configuration, while facade steps are built
            // here; a sketch that cannot be edited, or any other type, gets no onboarding.
            if (ActiveModule.CurrentSketchType == SketchType.Plan && Model.CanEditSketch)
            {
                CreateOnboardingsWithSteps(ConfigData.MeasurePlanOnboardings);
            }
            else if (ActiveModule.CurrentSketchType == SketchType.ObjectMeasureFacade && Model.CanEditSketch)
            {
                var onboardingViewModelsList = new List<OnboardingDialogViewModel>();

                onboardingViewModelsList.Add(new OnboardingDialogViewModel()
                {
                    TitleTextId = "onboarding.facade.define_plane",

                    DescriptionTextId = "onboarding.facade.define_plane_description",

                    ResourceImageId = GetImageResourceFacade(onboardingViewModelsList.Count),

                    PositiveBtnText = "onboarding.button.lets_go",
                    PositiveBtnAction = OnboardingPositiveBtnAction,
                    NegativeBtnAction = (GoToHome),
                    IsFirstOnboardingDialog = true
                });

                // The two middle steps set no positive button; dismissing one only clears the
                // presented dialog, and the negative action returns home.
                onboardingViewModelsList.Add(new OnboardingDialogViewModel()
                {
                    TitleTextId = "onboarding.facade.measure_first_point",

                    DescriptionTextId = "onboarding.facade.first_point_description",

                    ResourceImageId = GetImageResourceFacade(onboardingViewModelsList.Count),

                    NegativeBtnAction = (GoToHome),
                    OnDismissedAction = () => PresentedOnboardingDialog = null
                });

                onboardingViewModelsList.Add(new OnboardingDialogViewModel()
                {
                    TitleTextId = "onboarding.facade.measure_second_point",

                    DescriptionTextId = "onboarding.facade.second_point_description",

                    ResourceImageId = GetImageResourceFacade(onboardingViewModelsList.Count),

                    NegativeBtnAction = (GoToHome),
                    OnDismissedAction = () => PresentedOnboardingDialog = null
                });

                onboardingViewModelsList.Add(new OnboardingDialogViewModel()
                {
                    TitleTextId = "onboarding.facade.facade_defined",

                    DescriptionTextId = "onboarding.facade.facade_defined_description",

                    ResourceImageId = GetImageResourceFacade(onboardingViewModelsList.Count),

                    PositiveBtnText = "onboarding.button.lets_go",
                    PositiveBtnAction = (() =>
                    {
                        PresentedOnboardingDialog = null;
                        NotifyBottomToolbarEnabled();
                    }),
                    IsLastOnboardingDialog = true
                });

                // The list is stored together with the sketch type so the shared onboarding object
                // can serve the steps in order.
                NavigationOnboardingViewModel.Instance.SetNavigationOnboardingViewModel(onboardingViewModelsList,
                    ActiveModule.CurrentSketchType);
            }
        }

        protected override void OnboardingCloseBtnAction()
        {
            base.OnboardingCloseBtnAction();
            // Closing onboarding early also notifies the bottom toolbar, the same as finishing the
            // last step does.
            NotifyBottomToolbarEnabled();
        }

        protected override void OnboardingNegativeBtnAction()
        {
            base.OnboardingNegativeBtnAction();
            GetPreviousP2POnboardingAction();
        }

        /// <summary>
        /// Any model data change refreshes the whole UI so button and toolbar state follow the
        /// controller.
        /// </summary>
        protected override void OnDataChanged(object sender, EventArgs e)
        {
            base.OnDataChanged(sender, e);
            UpdateUi();
        }

        public override void OnResume()
        {
            base.OnResume();
            UpdateUi();
        }

        protected override void EvaluateButtonVisibility()
        {
            // Unlike UpdateFunction, visibility here also requires an editable sketch; a read-only
            // sketch hides point, line and area even outside secure or relocation mode.
            var visible = Model.CanEditSketch && !Model.P2PController.SecurePointFunctionSelected &&
                          !Model.P2PController.RelocationFunctionSelected;
            BtnPointViewModel.Visibility = BoolToVisibility(visible);
            BtnLineViewModel.Visibility = BoolToVisibility(visible);
            BtnAreaViewModel.Visibility = BoolToVisibility(visible);
            BtnDistViewModel.Visibility = BoolToVisibility(EvaluateDistBtnBoolVisibility());
            // The secure-point button is shown only while secure-point mode is selected.
            BtnSecurePointViewModel.Visibility = BoolToVisibility(Model.P2PController.SecurePointFunctionSelected);
        }

        protected override void EvaluateToolbar()
        {
            // In secure or relocation mode, undo is shown only if either of those steps can be
            // undone, and the relocation toolbar replaces the default one.
            if (Model.P2PController.SecurePointFunctionSelected || Model.P2PController.RelocationFunctionSelected)
            {
                UndoToolbarButton.Visibility =
                    BoolToVisibility(Model.P2PController.CanUndoRelocation ||
                                     Model.P2PController.CanUndoSecureStation);
                Toolbar.SetViewModel(RelocationStationToolbar);
            }
            else
            {
                StartRelocationToolbarItem.Visibility = BoolToVisibility(Model.CanDoRelocation);
                StartSecureLocationToolbarItem.Visibility = BoolToVisibility(Model.CanDoSecureLocation);
                // Outside those modes undo is always visible, and the relocation entry appears if
                // either relocation or secure location is possible.
                UndoToolbarButton.Visibility = BoolToVisibility(true);
                RelocationToolbarItem.Visibility = BoolToVisibility(Model.CanDoRelocation || Model.CanDoSecureLocation);
                Toolbar.SetViewModel(DefaultToolbar);
            }

            // Update runs after either branch so the newly chosen toolbar and item visibilities
            // take effect.
            Toolbar.Update();
        }

        /// <summary>
        /// Maps a step position to its illustration, for example position 1 gives the first-point
        /// image; any position outside 0 to 3 keeps the generic info icon.
        /// </summary>
        private int GetImageResourceFacade(int position)
        {
            var resource = GetImageId("ic_info");

            switch (position)
            {
                case 0:
                    resource = GetImageId("facade_onboarding_start");
                    break;
                case 1:
                    resource = GetImageId("facade_onboarding_point1");
                    break;
                case 2:
                    resource = GetImageId("facade_onboarding_point2");
                    break;
                case 3:
                    resource = GetImageId("facade_onboarding_plane");
                    break;
            }

            return resource;
        }

        /// <summary>
        /// Plan sketches use the base onboarding flow unchanged; the rest of this method applies to
        /// the facade sequence.
        /// </summary>
        private void GetNextP2POnboardingAction(bool fromP2PMeasurement)
        {
            if (Model.SketchService.ActiveSketch.SketchType == SketchType.Plan)
            {
                GetNextOnboardingAction();
                return;
            }

            OnboardingDialogViewModel nextOnboarding = null;

            // The next dialog is taken from the shared navigation onboarding object, and a null
            // result means no step is left.
            if (fromP2PMeasurement && (NavigationOnboardingViewModel.Instance.LastTakenOnboarding?.IsFirstOnboardingDialog ?? false))
            {
                nextOnboarding = NavigationOnboardingViewModel.Instance.GetNextOnboardingViewModel();
            }
            nextOnboarding = NavigationOnboardingViewModel.Instance.GetNextOnboardingViewModel();

            // A step is shown only while the module's onboardings are not yet marked as shown.
            if (nextOnboarding != null && !ModuleOnboardingsAlreadyShown)
            {
                ShowOnboardingAction?.Invoke(nextOnboarding);
                PresentedOnboardingDialog = nextOnboarding;
                // The flag becomes true only when the last step is presented, so later calls stop
                // showing steps.
                ModuleOnboardingsAlreadyShown = nextOnboarding.IsLastOnboardingDialog;
            }
            else if (NavigationOnboardingViewModel.Instance.LastTakenOnboarding?.IsLastOnboardingDialog ?? false)
            {
                NavigationOnboardingViewModel.Instance.LastTakenOnboarding.CloseOnboarding();
                PresentedOnboardingDialog = null;
                NotifyBottomToolbarEnabled();
            }
        }
    }
}
