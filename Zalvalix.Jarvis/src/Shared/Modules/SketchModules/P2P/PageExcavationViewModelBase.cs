/*
 * Runs a guided excavation measurement flow. The user first outlines the area, then sets the depth
 * by measuring a point or by tapping a sketch point and typing a value, then sets the slope (90°,
 * two measured points, or typed degrees), and finally confirms, which finishes the excavation and
 * opens the 3D page. Each step sets an ExcavationController state and raises a dialog through the
 * view-facing events or ShowOnboardingAction. Controller events move the flow forward. The depth
 * and slope radio-button view models are kept in fields so that back, cancel and retry actions can
 * reopen them. Controller subscriptions are added in OnResume and removed in OnPause, so the two
 * calls must stay paired.
 */
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using System.Globalization;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.P2P.Excavation;
using Zalvalix.Service.SketchAndDoc.Drawing;
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P
{
    /// <summary>
    /// View model for the excavation page, built on the point-to-point sketch base with a
    /// PageExcavationModel as Model.
    /// </summary>
    public class PageExcavationViewModelBase : PageSketchP2PViewModelBase<PageExcavationModel>
    {
        /// <summary>
        /// Text id shown on the area button once the outline can be closed; OnAreaButtonClicked
        /// compares against it to tell the depth step from the outline step.
        /// </summary>
        const string BtnAreaDoneString = "sketch.p2p.done";
        /// <summary>
        /// Depth choice dialog, created on the first click while the button shows done; later back
        /// and cancel actions reopen this same instance.
        /// </summary>
        RadioButtonViewModel _measureDepthViewModel;
        /// <summary>
        /// Slope choice dialog, rebuilt on each GoToMeasureSlopeStep; slope-stage back actions
        /// reopen it.
        /// </summary>
        RadioButtonViewModel _measureSlopeViewModel;
        /// <summary>
        /// Toolbar shown while the user picks a sketch point for the entered depth, built once in
        /// the constructor.
        /// </summary>
        ToolbarViewModel _selectElementToolbar;

        /// <summary>
        /// Asks the view to show a radio-button choice dialog; every step change in this class goes
        /// through it.
        /// </summary>
        public event EventHandler<RadioButtonViewModel> RequestRadioButtonDialog;

        /// <summary>
        /// Asks the view to show a numeric entry dialog for depth or slope.
        /// </summary>
        public event EventHandler<DialogEditMeasurementViewModel> RequestEditTextDialog;

        /// <summary>
        /// Raised when the controller reports a depth or slope measurement result, whether it
        /// succeeded or failed.
        /// </summary>
        public event EventHandler PointMeasurementReceived;

        protected override string AreaBtnString => "excavation.outline";

        /// <summary>
        /// Drives visibility of the area, undo and distance buttons and gates the 3D and sketch
        /// tabs.
        /// </summary>
        public bool IsExcavationFinished => Model.IsExcavationFinished;

        /// <summary>
        /// The select-element toolbar is built here so it exists before any height-reference dialog
        /// can swap it in.
        /// </summary>
        public PageExcavationViewModelBase()
        {
            CreateSelectElementToolbar();
        }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            SetAdditionalSketchToolbar();
        }

        /// <summary>
        /// Syncs the builder with sketch data and cleans sketches before the base resume runs.
        /// Controller handlers are attached only after base.OnResume, and ZoomToFitRequired is set
        /// last.
        /// </summary>
        public override void OnResume()
        {
            Model.UpdateExcavationBuilderWithSketchData();

            Model.CleanSketches();
            // Re-attaches OnElementTapped only when the sketch view model reports that a tap
            // registration is active, which happens after the height-reference dialog's positive
            // action.
            if (SketchP2PViewModel.IsRegisteredForElementTapped)
            {
                SketchP2PViewModel.RegisterForElementTapped(OnElementTapped);
            }
            _btnAreaViewModel.Visibility = BoolToVisibility(!IsExcavationFinished);
            UndoToolbarButton.Visibility = BoolToVisibility(!IsExcavationFinished);
            base.OnResume();
            // Every += here has a matching -= in OnPause. Resuming twice without a pause would
            // make each handler run twice.
            Model.ExcavationController.PointForDepthMeasured += OnPointForDepthMeasuredEventHandler;
            Model.ExcavationController.DepthNotDefined += OnDepthNotDefined;
            Model.ExcavationController.FirstPointForSlopeMeasured += OnFirstPointForSlopeMeasuredEventHandler;
            Model.ExcavationController.SlopeSuccessfullyMesured += OnSlopeSuccessfullyMeasuredEventHandler;
            Model.ExcavationController.GroundLevelNotAchieved += OnGroundLevelNotAchievedEventHandler;
            Model.ViewArea.ZoomToFitRequired = true;
        }

        public override void OnPause()
        {
            base.OnPause();
            Model.ExcavationController.PointForDepthMeasured -= OnPointForDepthMeasuredEventHandler;
            Model.ExcavationController.DepthNotDefined -= OnDepthNotDefined;
            Model.ExcavationController.FirstPointForSlopeMeasured -= OnFirstPointForSlopeMeasuredEventHandler;
            Model.ExcavationController.SlopeSuccessfullyMesured -= OnSlopeSuccessfullyMeasuredEventHandler;
            Model.ExcavationController.GroundLevelNotAchieved -= OnGroundLevelNotAchievedEventHandler;
        }

        /// <summary>
        /// Bindings are released on entering the background and set up again in OnAppBecomeActive,
        /// which also cleans sketches.
        /// </summary>
        public override void DidEnterBackgroundAction()
        {
            Model.ReleaseBindings();
        }

        public override void OnAppBecomeActive()
        {
            Model.SetupBindings();
            Model.CleanSketches();
        }

        /// <summary>
        /// Runs the base update after hiding or showing the buttons. Then it picks the area button
        /// text: when P2PController.AreaCanFinish is true the text is "sketch.p2p.done", otherwise
        /// "excavation.outline".
        /// </summary>
        protected override void UpdateFunction()
        {
            _btnAreaViewModel.Visibility = BoolToVisibility(!IsExcavationFinished);
            UndoToolbarButton.Visibility = BoolToVisibility(!IsExcavationFinished);
            base.UpdateFunction();
            if (Model.P2PController.AreaCanFinish)
            {
                _btnAreaViewModel.TextId = BtnAreaDoneString;
                return;
            }
            _btnAreaViewModel.TextId = AreaBtnString;
        }

        /// <summary>
        /// The distance button needs both the base condition and an unfinished excavation.
        /// </summary>
        protected override bool EvaluateDistBtnBoolVisibility()
        {
            return base.EvaluateDistBtnBoolVisibility() && !IsExcavationFinished;
        }

        protected override void OnAreaButtonClicked()
        {
            // The button's TextId serves as the step flag. Only the done id opens the depth
            // choice; the outline id falls straight through to the base handler.
            var text = _btnAreaViewModel.TextId;
            if (text.Equals(BtnAreaDoneString))
            {
                var options = new Dictionary<string, Action>
                {
                    { TextLocalization.GetLocalizedText("excavation.define_depth.measure_point"), OnMeasurePointChosen },
                    { TextLocalization.GetLocalizedText("excavation.define_depth.enter"), OnEnterChosen },
                };

                // The close action returns the controller to Outline and shows the area button
                // again, so the user can keep editing the outline.
                _measureDepthViewModel = new RadioButtonViewModel("excavation.define_depth",
                    "excavation.dephine_depth.description", "general.cancel", "general.next", GetImageId("excavation_onboarding_define_depth"), options, () =>
                    {
                        Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.Outline);
                        _btnAreaViewModel.Visibility = VisibilityStates.Visible;
                    });

                // The controller is set to None while the user chooses how to define depth, so no
                // measurement is taken during the dialog.
                Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                RequestRadioButtonDialog?.Invoke(this, _measureDepthViewModel);
            }
            // The base handler runs in both cases, including after the depth dialog has been
            // requested.
            base.OnAreaButtonClicked();
        }

        protected override void CreateNavigationOnboardingViewModel()
        {
            var onboardingDialogViewModels = new List<OnboardingDialogViewModel>
            {
                new()
                {
                    TitleTextId = "excavation.measure_outline",
                    DescriptionTextId = "excavation.measure_outline.description",
                    ResourceImageId = GetImageId("excavation_onboarding_measure_outline"),
                    PositiveBtnText = "onboarding.button.lets_go",
                    PositiveBtnAction = OnboardingPositiveBtnAction,
                    IsLastOnboardingDialog = true,
                },
            };

            // Registers a single onboarding page, marked as last, for the current sketch type. The
            // controller then moves to Outline so measuring starts with the outline.
            NavigationOnboardingViewModel.Instance.SetNavigationOnboardingViewModel(onboardingDialogViewModels, ActiveModule.CurrentSketchType);
            Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.Outline);
        }

        protected override void OnAction3DTab()
        {
            // The analytics event is sent before the finished check, so it is also logged when the
            // tab is refused.
            SendFirebaseEventWithLocationInApp("View_3D");
            if (!IsExcavationFinished)
            {
                ShowLocalizedToast("sketch.p2p.excavation_complete_outline_msg");
                return;
            }
            Open3DTab();
        }

        protected override void OnActionSketchTab()
        {
            if (!IsExcavationFinished)
            {
                ShowLocalizedToast("sketch.p2p.excavation_complete_outline_msg");
                return;
            }
            // The sketch tab, like the 3D tab, stays blocked with a toast until the excavation is
            // finished.
            GoToSketch(Model.GetActivationArgs());
        }

        protected override string GetScreenTitle()
        {
            return "home.excavation";
        }

        /// <summary>
        /// Empty overrides: the base toolbar and button evaluation does not run for this page, and
        /// visibility is set in OnResume and UpdateFunction.
        /// </summary>
        protected override void EvaluateToolbar()
        {
        }

        protected override void EvaluateButtonVisibility()
        {
        }

        void OnEnterChosen()
        {
            // Typing the depth first needs a reference point, so the controller enters EnterDepth
            // and the height-reference dialog is shown.
            ShowHeightReferenceDialog(ExcavationController.ExcavationState.EnterDepth);
        }

        /// <summary>
        /// The back button reopens the depth choice. The positive button swaps in the
        /// select-element toolbar, starts listening for sketch taps and hides the area button; the
        /// cancel item on that toolbar undoes those three changes.
        /// </summary>
        void ShowHeightReferenceDialog(ExcavationController.ExcavationState excavationState)
        {
            var viewModel = new OnboardingDialogViewModel()
            {
                TitleTextId = "excavation.define_depth.height_reference",
                DescriptionTextId = "excavation.define_depth.height_reference.description",
                ResourceImageId = GetImageId("excavation_onboarding_height_reference"),
                NegativeBtnText = "excavation.back",
                NegativeBtnAction = new Action(() => RequestRadioButtonDialog?.Invoke(this, _measureDepthViewModel)),
                PositiveBtnText = "onboarding.button.lets_go",
                PositiveBtnAction = new Action(() =>
                {
                    Toolbar.SetViewModel(_selectElementToolbar);
                    SketchP2PViewModel.RegisterForElementTapped(OnElementTapped);
                    _btnAreaViewModel.Visibility = VisibilityStates.Collapsed;
                }),
                IsFirstOnboardingDialog = true,
                IsLastOnboardingDialog = true,
            };

            Model.ExcavationController.ChangeExcavationState(excavationState);
            ShowOnboardingAction?.Invoke(viewModel);
        }

        /// <summary>
        /// A null point means the tap hit no sketch point. The user is told to choose one, and the
        /// tap registration stays active for another try.
        /// </summary>
        void OnElementTapped(object sender, DrawingSketchPoint sketchPoint)
        {
            if (sketchPoint != null)
            {
                OnElementForHeightChosen(sketchPoint);
            }
            else
            {
                ShowMessageDialog("excavation.depth.no_point", "excavation.depth.choose_point");
            }
        }

        /// <summary>
        /// The toolbar is restored and the tap handler removed before the dialog opens, so further
        /// taps cannot start a second depth entry.
        /// </summary>
        void OnElementForHeightChosen(DrawingSketchPoint sketchPoint)
        {
            SetDefaultToolbar();
            SketchP2PViewModel.UnregisterForElementTapped(OnElementTapped);

            var editTextVm = new EditTextViewModelBase
            {
                NumericKeyPad = true
            };

            Action okAction = () =>
            {
                // Parses the typed text with either separator, then converts it from the displayed
                // length unit through NumberLocalization before it is stored for the tapped
                // point's position.
                var value = NumberLocalization.GetDelocalizedValue(ParseEnteredNumber(editTextVm.Text), MeasureType.Length);
                Model.ExcavationController.SetDepthForPoint(sketchPoint.Position, value);
            };

            Action cancelAction = () =>
            {
                // Cancel resets the controller to None and goes back to the depth choice. The
                // tapped point is discarded, so a new tap is needed.
                Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                RequestRadioButtonDialog.Invoke(this, _measureDepthViewModel);
            };

            // Length validator with a lower bound of 0, using NumberLocalization for the displayed
            // unit.
            var lengthValidator = NumericRangeValidator.GetLengthValidator(false, 0d, NumberLocalization);
            var dialog = new DialogEditMeasurementViewModel(okAction, cancelAction, null, "excavation.enter_depth", MeasureType.Length,
                lengthValidator, "excavation.enter_depth.add", cancelButtonTextId: "excavation.back", removeButtonTextId: string.Empty, editTextViewModel: editTextVm);

            RequestEditTextDialog?.Invoke(this, dialog);
        }

        /// <summary>
        /// The controller enters MeasureDepthByPoint and waits for a measured point. Success
        /// arrives through PointForDepthMeasured and failure through DepthNotDefined.
        /// </summary>
        void OnMeasurePointChosen()
        {
            var viewModel = new OnboardingDialogViewModel()
            {
                TitleTextId = "excavation.define_depth.measure_point",
                DescriptionTextId = "excavation.measure_point.description",
                ResourceImageId = GetImageId("excavation_onboarding_measure_ground_point"),
                NegativeBtnAction = new Action(() =>
                {
                    // Back leaves the measuring state before the depth choice is reopened.
                    Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                    RequestRadioButtonDialog?.Invoke(this, _measureDepthViewModel);
                }),
                IsFirstOnboardingDialog = true,
            };

            Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.MeasureDepthByPoint);
            ShowOnboardingAction?.Invoke(viewModel);
        }

        void OnPointForDepthMeasuredEventHandler(object sender, EventArgs e)
        {
            // Listeners are notified first, then the flow moves on to choosing the slope.
            PointMeasurementReceived?.Invoke(this, EventArgs.Empty);
            GoToMeasureSlopeStep();
        }

        void OnDepthNotDefined(object sender, EventArgs e)
        {
            PointMeasurementReceived?.Invoke(this, EventArgs.Empty);
            // Try again calls OnAreaButtonClicked, which reopens the depth choice while the area
            // button still carries the done text id.
            var viewModel = new MessageDialogViewModel("excavation.define_depth.error.title",
                "excavation.define_depth.error.description",
                "excavation.define_depth.error.try_again",
                OnAreaButtonClicked, true);

            ShowMessageDialog(viewModel);
        }

        /// <summary>
        /// Both ',' and '.' are mapped to the current culture's decimal separator before parsing,
        /// so either key works. For example, with a ',' culture "2.5" becomes "2,5" and parses to
        /// 2.5. Empty or non-numeric text makes double.Parse throw.
        /// </summary>
        private static double ParseEnteredNumber(string text)
        {
            var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return double.Parse(text.Replace(",", decimalSeparator).Replace(".", decimalSeparator));
        }

        private void GoToMeasureSlopeStep()
        {
            // Backing out of the slope step also clears the stored depth, so the depth has to be
            // defined again.
            Action closeAction = () =>
            {
                Model.ExcavationController.ResetDepth();
                RequestRadioButtonDialog?.Invoke(this, _measureDepthViewModel);
            };

            var options = new Dictionary<string, Action>
            {
                { TextLocalization.GetLocalizedText("excavation.define_slope.set_90"), OnsetTo90Chosen },
                { TextLocalization.GetLocalizedText("excavation.define_slope.measure"), OnMeasureSlopeChosen },
                { TextLocalization.GetLocalizedText("excavation.define_slope.enter"), OnEnterSlopeChosen },
            };

            // The last argument is the same localized "set 90" label that is used as the first
            // option key.
            _measureSlopeViewModel = new RadioButtonViewModel("excavation.define_slope",
                "excavation.define_slope.description", "excavation.back", "general.next", GetImageId("excavation_onboarding_define_slope"), options, closeAction, TextLocalization.GetLocalizedText("excavation.define_slope.set_90"));

            RequestRadioButtonDialog?.Invoke(this, _measureSlopeViewModel);
        }

        private void OnEnterSlopeChosen()
        {
            // Sets the shared angle unit to degrees before the dialog, because the typed value is
            // passed unconverted to SetSlopeDegrees.
            NumberLocalization.SelectedAngleUnit = AngleUnit.Degree;
            var ediTextVm = new EditTextViewModelBase
            {
                NumericKeyPad = true
            };

            Action okAction = () =>
            {
                // Unlike depth, the slope is not delocalized; it is taken as degrees.
                Model.ExcavationController.SetSlopeDegrees(ParseEnteredNumber(ediTextVm.Text));
            };

            Action cancelAction = () =>
            {
                // Cancel only reopens the slope choice; the controller state is left as it is.
                RequestRadioButtonDialog?.Invoke(this, _measureSlopeViewModel);
            };

            // Angle entries are checked by SlopeValidator instead of a numeric range validator.
            var slopeValidator = new SlopeValidator();

            var dialog = new DialogEditMeasurementViewModel(okAction, cancelAction, null, "excavation.enter_slope", MeasureType.Angle,
                slopeValidator, "excavation.enter_slope.add", "excavation.back", string.Empty, ediTextVm);

            RequestEditTextDialog?.Invoke(this, dialog);
        }

        private void OnMeasureSlopeChosen()
        {
            var viewModel = new OnboardingDialogViewModel()
            {
                TitleTextId = "excavation.define_slope.measure_first_point",
                DescriptionTextId = "excavation.define_slope.measure_first_point.description",
                ResourceImageId = GetImageId("excavation_onboarding_measure_first_point"),
                NegativeBtnAction = new Action(() =>
                {
                    Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                    RequestRadioButtonDialog?.Invoke(this, _measureSlopeViewModel);
                }),
                IsFirstOnboardingDialog = true,
            };

            // Slope measuring is two-phase. FirstPointForSlopeMeasured moves to
            // MeasureSlopeSecondPoint, and then SlopeSuccessfullyMesured or GroundLevelNotAchieved
            // ends the attempt.
            Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.MeasureSlopeFirstPoint);
            ShowOnboardingAction?.Invoke(viewModel);
        }

        private void OnsetTo90Chosen()
        {
            // The 90° option passes double.NaN rather than 90 to SetSlopeDegrees; how NaN is
            // turned into a slope is decided by the controller.
            Model.ExcavationController.SetSlopeDegrees(double.NaN);
        }

        private void NotifyP2PMeasureFinish()
        {
            // The first callback clears the slope and reopens the slope choice. The second
            // finishes the excavation, logs the 3D view event and activates the 3D sketch page
            // with excavation arguments.
            var viewModel = new YesNoDialogViewModel(() =>
                                                            {
                                                                Model.ExcavationController.ResetSlope();
                                                                RequestRadioButtonDialog?.Invoke(this, _measureSlopeViewModel);
                                                            },
                                                     () =>
                                                     {
                                                         Model.ExcavationController.FinishExcavation();
                                                         SendFirebaseEventWithLocationInApp("View_3D");
                                                         AppContext.TryActivatePage(typeof(PageJarvisSketch3DModel), new ActivateExcavationArgs(), true);
                                                     },
                                                     "excavation.finish_p2p_measure",
                                                     "excavation.finish_p2p_measure.description",
                                                     "excavation.back",
                                                     "common.label.confirm");
            NotifyShowYesNoDialog(viewModel);
        }

        /// <summary>
        /// Runs after the first slope point. It moves the controller to the second-point state and
        /// shows the matching instructions, with back resetting to None.
        /// </summary>
        void OnFirstPointForSlopeMeasuredEventHandler(object sender, EventArgs e)
        {
            var viewModel = new OnboardingDialogViewModel()
            {
                TitleTextId = "excavation.define_slope.measure_second_point",
                DescriptionTextId = "excavation.define_slope.measure_second_point.description",
                ResourceImageId = GetImageId("excavation_onboarding_measure_second_point"),
                NegativeBtnAction = new Action(() =>
                {
                    Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                    RequestRadioButtonDialog?.Invoke(this, _measureSlopeViewModel);
                }),
                IsFirstOnboardingDialog = true,
            };

            Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.MeasureSlopeSecondPoint);
            ShowOnboardingAction?.Invoke(viewModel);
        }

        /// <summary>
        /// A failed slope measurement returns to the slope choice through GoToMeasureSlopeStep,
        /// which rebuilds the slope dialog. The stored depth is kept.
        /// </summary>
        void OnGroundLevelNotAchievedEventHandler(object sender, EventArgs e)
        {
            PointMeasurementReceived?.Invoke(this, EventArgs.Empty);
            var viewModel = new MessageDialogViewModel("excavation.define_slope.ground_level_error", "excavation.define_slope.ground_level_error.description", "excavation.define_slope.ground_level_error.try_again",
                    GoToMeasureSlopeStep, true);

            ShowMessageDialog(viewModel);
        }

        void OnSlopeSuccessfullyMeasuredEventHandler(object sender, EventArgs e)
        {
            // A successful slope leads straight to the finish confirmation.
            PointMeasurementReceived?.Invoke(this, EventArgs.Empty);
            NotifyP2PMeasureFinish();
        }

        void CreateSelectElementToolbar()
        {
            // Holds one left item with id 1 whose action cancels point selection. It resets the
            // controller to None, restores the default toolbar and area button, stops listening
            // for taps and reopens the depth choice.
            _selectElementToolbar = new ToolbarViewModel();

            _selectElementToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1,
                                                                                "sketch.draw.button.cancel",
                                                                                GetImageId("ic_delete"))
                                                  {
                                                      Action = () =>
                                                      {
                                                          Model.ExcavationController.ChangeExcavationState(ExcavationController.ExcavationState.None);
                                                          SetDefaultToolbar();
                                                          _btnAreaViewModel.Visibility = VisibilityStates.Visible;
                                                          SketchP2PViewModel.UnregisterForElementTapped(OnElementTapped);
                                                          RequestRadioButtonDialog?.Invoke(this, _measureDepthViewModel);
                                                      }
                                                  });
        }
    }
}
