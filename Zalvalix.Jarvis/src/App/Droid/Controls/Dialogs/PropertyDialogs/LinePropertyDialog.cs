/*
 * Shows a dialog for editing a sketch line's colour, thickness and description, backed by a
 * DialogLinePropertyViewModel. When the view is created, it looks up the radio buttons and toolbar
 * items and checks the buttons that match the colour and thickness stored in the line's
 * SketchLinePropertyViewModel. Only after that does it attach the change handlers. Each
 * checked-change handler writes the chosen enum value, as an int, straight into that line model.
 * The description stays in its own edit-text model until Done copies it across and passes the line
 * model to DoneAction. Back, the back item and a touch outside only dismiss, and OnDetach removes
 * every handler that SetupBinding added.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.PropertyDialogs
{
    /// <summary>
    /// ViewModel, used throughout, is typed as the DialogLinePropertyViewModel given as the base's
    /// type argument.
    /// </summary>
    public class LinePropertyDialog : CustomDialogFragment<DialogLinePropertyViewModel>
    {
        /// <summary>
        /// The constructor passes the same string literal to the base rather than this constant, so
        /// both must be changed together.
        /// </summary>
        public const string Name = "dialog.line_property";
        /// <summary>
        /// One radio button per offered SketchElementColor value; RadioButtonColorOnCheckedChange
        /// maps each button's resource id back to its colour, and SetWidgetsState does the reverse.
        /// </summary>
        private CustomRadioButton _rbColorBlack;
        private CustomRadioButton _rbColorGrey;
        private CustomRadioButton _rbColorOrange;
        private CustomRadioButton _rbColorGreen;
        private CustomRadioButton _rbColorBlue;
        private CustomRadioButton _rbColorYellow;

        /// <summary>
        /// One radio button per SketchElementThickness level, set from the model in SetWidgetsState
        /// and mapped back by resource id in RadioButtonLineThicknessOnCheckedChange.
        /// </summary>
        private CustomRadioButton _rbThicknessLevel1;
        private CustomRadioButton _rbThicknessLevel2;
        private CustomRadioButton _rbThicknessLevel3;
        private CustomRadioButton _rbThicknessLevel4;
        private CustomRadioButton _rbThicknessLevel5;
        private CustomRadioButton _rbThicknessLevel6;

        private ToolbarImageTextItemView _toolbarItemBack;
        private ToolbarImageTextItemView _toolbarItemDone;
        private ToolbarTextItemViewModelBase _toolbarTitleViewModel;
        /// <summary>
        /// Line model read from ViewModel when the view is created; the colour and thickness
        /// handlers write into it directly, and Done hands it to DoneAction.
        /// </summary>
        private SketchLinePropertyViewModel _linePropertyViewModel;
        /// <summary>
        /// Holds the description while it is being edited; its Text is copied into the line model
        /// only in OnDoneButtonClicked.
        /// </summary>
        private EditTextViewModelBase _descriptionViewModel;

        public LinePropertyDialog() : base("dialog.line_property")
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A touch outside closes the dialog without going through OnDoneButtonClicked, so
            // DoneAction is not called on that path.
            Dialog.SetCanceledOnTouchOutside(true);
            return inflater.Inflate(Resource.Layout.LinePropertyDialog, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            // Must be read first, because the description model below is seeded from it and
            // SetWidgetsState reads it.
            _linePropertyViewModel = ViewModel.LinePropertyViewModel;

            _toolbarItemBack = view.FindViewById<ToolbarImageTextItemView>(Resource.Id.dialog_line_property_toolbar_item_back);
            _toolbarItemDone = view.FindViewById<ToolbarImageTextItemView>(Resource.Id.dialog_line_property_toolbar_item_done);

            // Back is placed on the left and Done on the right; their Click handlers are attached
            // later in SetupBinding.
            _toolbarItemBack.SetViewModel(new ToolbarImageTextItemViewModel(ToolbarItemPosition.Left, "sketch.line.property.back", Resource.Drawable.ic_arrow_back_anthracite));
            _toolbarItemDone.SetViewModel(new ToolbarImageTextItemViewModel(ToolbarItemPosition.Right, "sketch.line.property.done", Resource.Drawable.ic_ok_primary));

            _rbColorBlack = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_black);

            // Only when the dialog is opened for a sketch on a photo is the black button's
            // background changed to white; the other colour buttons keep their layout styling.
            if (ViewModel.IsFromSketchOnPhoto)
            {
                _rbColorBlack.SetBackgroundColor(Color.White);
            }

            _rbColorGrey = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_grey);
            _rbColorOrange = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_orange);
            _rbColorGreen = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_green);
            _rbColorBlue = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_blue);
            _rbColorYellow = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_yellow);

            _rbThicknessLevel1 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level1);
            _rbThicknessLevel2 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level2);
            _rbThicknessLevel3 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level3);
            _rbThicknessLevel4 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level4);
            _rbThicknessLevel5 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level5);
            _rbThicknessLevel6 = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_thickness_level6);

            // Starts with the line's current description; edits stay in this model until Done
            // copies them.
            _descriptionViewModel = new EditTextViewModelBase
                                        {
                                            UseZalvalixAppDefaultBackground = false,
                                            Hint = ViewModel.LocalizedDescriptionHint,
                                            Text = _linePropertyViewModel.LineDescription
                                        };
            var customEditTextDescription = view.FindViewById<CustomEditText>(Resource.Id.line_property_description);

            _toolbarTitleViewModel = new ToolbarTextItemViewModelBase(ToolbarItemPosition.Left, "general.dialog.line_property");
            view.FindViewById<Toolbar.ToolbarTextItem.ToolbarTextItemView>(Resource.Id.line_property_toolbar_title_text_item).SetViewModel(_toolbarTitleViewModel);

            customEditTextDescription.SetViewModel(_descriptionViewModel);

            // Runs before SetupBinding, so checking the initial buttons does not invoke the
            // handlers and write those same values back into the line model.
            SetWidgetsState(_linePropertyViewModel);

            // Attaches the colour, thickness and toolbar handlers; OnDetach undoes exactly this
            // set through ReleaseBinding.
            SetupBinding();
        }

        public override void OnDetach()
        {
            // Handlers are removed before the base detaches, so the views stop calling into this
            // fragment once it leaves its activity.
            ReleaseBinding();
            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Only dismisses, like the back toolbar item, so DoneAction is skipped and any
            // description edit is dropped.
            Dismiss();
        }

        /// <summary>
        /// Checks the radio button that matches the model's stored colour int and thickness int.
        /// Any value outside the six listed colours or six thickness levels throws
        /// ArgumentOutOfRangeException, which aborts view creation. For example, a LineColor equal
        /// to (int)SketchElementColor.Green checks only _rbColorGreen in the first switch.
        /// </summary>
        private void SetWidgetsState(SketchLinePropertyViewModel viewModel)
        {
            switch (viewModel.LineColor)
            {
                case (int)SketchElementColor.Black:
                    _rbColorBlack.Checked = true;
                    break;
                case (int)SketchElementColor.Grey:
                    _rbColorGrey.Checked = true;
                    break;
                case (int)SketchElementColor.Orange:
                    _rbColorOrange.Checked = true;
                    break;
                case (int)SketchElementColor.Green:
                    _rbColorGreen.Checked = true;
                    break;
                case (int)SketchElementColor.Blue:
                    _rbColorBlue.Checked = true;
                    break;
                case (int)SketchElementColor.Yellow:
                    _rbColorYellow.Checked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            switch (viewModel.LineThickNess)
            {
                case (int)SketchElementThickness.ThicknessLevel1:
                    _rbThicknessLevel1.Checked = true;
                    break;
                case (int)SketchElementThickness.ThicknessLevel2:
                    _rbThicknessLevel2.Checked = true;
                    break;
                case (int)SketchElementThickness.ThicknessLevel3:
                    _rbThicknessLevel3.Checked = true;
                    break;
                case (int)SketchElementThickness.ThicknessLevel4:
                    _rbThicknessLevel4.Checked = true;
                    break;
                case (int)SketchElementThickness.ThicknessLevel5:
                    _rbThicknessLevel5.Checked = true;
                    break;
                case (int)SketchElementThickness.ThicknessLevel6:
                    _rbThicknessLevel6.Checked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Stores the chosen thickness level in the line model. CheckedChange is raised when a
        /// button is unchecked as well as when it is checked; the early return ignores unchecks, so
        /// only a button turning on writes a value. A sender that is not a CustomRadioButton leaves
        /// radioButton null, passes the guard, matches no case on the null id and throws.
        /// </summary>
        private void RadioButtonLineThicknessOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            var radioButton = sender as CustomRadioButton;

            if (radioButton is not null && !radioButton.Checked)
            {
                return;
            }

            switch (radioButton?.Id)
            {
                case Resource.Id.line_property_thickness_level1:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel1;
                    break;
                case Resource.Id.line_property_thickness_level2:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel2;
                    break;
                case Resource.Id.line_property_thickness_level3:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel3;
                    break;
                case Resource.Id.line_property_thickness_level4:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel4;
                    break;
                case Resource.Id.line_property_thickness_level5:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel5;
                    break;
                case Resource.Id.line_property_thickness_level6:
                    _linePropertyViewModel.LineThickNess = (int)SketchElementThickness.ThicknessLevel6;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Same pattern as the thickness handler, but stores LineColor. For example, checking the
        /// button with id line_property_color_blue stores (int)SketchElementColor.Blue.
        /// </summary>
        private void RadioButtonColorOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            var radioButton = sender as CustomRadioButton;

            if (radioButton is not null && !radioButton.Checked)
            {
                return;
            }

            switch (radioButton?.Id)
            {
                case Resource.Id.line_property_color_black:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Black;
                    break;
                case Resource.Id.line_property_color_grey:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Grey;
                    break;
                case Resource.Id.line_property_color_orange:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Orange;
                    break;
                case Resource.Id.line_property_color_green:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Green;
                    break;
                case Resource.Id.line_property_color_blue:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Blue;
                    break;
                case Resource.Id.line_property_color_yellow:
                    _linePropertyViewModel.LineColor = (int)SketchElementColor.Yellow;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Accepts only the id line_property_right_ending_isline, which stores LineEndStyle.None as
        /// the right ending; a checked button with any other id throws ArgumentOutOfRangeException.
        /// </summary>
        private void RadioButtonLineRightEndOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioButton = sender as CustomRadioButton;

            if (radioButton is not null && !radioButton.Checked)
            {
                return;
            }

            switch (radioButton?.Id)
            {
                case Resource.Id.line_property_right_ending_isline:
                    _linePropertyViewModel.LineRightEnding = DataModel.Common.DistoFileModel.LineEndStyle.None;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Mirror of the right-end handler for the left ending: only
        /// line_property_left_ending_isline is accepted, and it stores LineEndStyle.None in
        /// LineLeftEnding.
        /// </summary>
        private void RadioButtonLineLeftEndOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var radioButton = sender as CustomRadioButton;

            if (radioButton is not null && !radioButton.Checked)
            {
                return;
            }

            switch (radioButton?.Id)
            {
                case Resource.Id.line_property_left_ending_isline:
                    _linePropertyViewModel.LineLeftEnding = DataModel.Common.DistoFileModel.LineEndStyle.None;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnDoneButtonClicked(object sender, EventArgs e)
        {
            // The description is copied first so that DoneAction receives it together with the
            // colour and thickness the handlers have already written.
            _linePropertyViewModel.LineDescription = _descriptionViewModel.Text;
            ViewModel.DoneAction(_linePropertyViewModel);
            Dismiss();
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            // Closes without calling DoneAction, so the typed description is discarded; colour and
            // thickness choices were already written into the line model by the handlers.
            Dismiss();
        }

        /// <summary>
        /// One colour handler serves all six colour buttons and one thickness handler serves all
        /// six thickness buttons; the handlers tell the buttons apart by Id. This must run after
        /// the fields are looked up and after SetWidgetsState.
        /// </summary>
        private void SetupBinding()
        {
            _rbColorBlack.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorGrey.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorOrange.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorGreen.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorBlue.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorYellow.CheckedChange += RadioButtonColorOnCheckedChange;

            _rbThicknessLevel1.CheckedChange += RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel2.CheckedChange += RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel3.CheckedChange += RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel4.CheckedChange += RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel5.CheckedChange += RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel6.CheckedChange += RadioButtonLineThicknessOnCheckedChange;

            _toolbarItemDone.Click += OnDoneButtonClicked;
            _toolbarItemBack.Click += OnBackButtonClicked;

        }

        /// <summary>
        /// Removes exactly the subscriptions added in SetupBinding; any handler added there needs a
        /// matching removal here.
        /// </summary>
        private void ReleaseBinding()
        {
            _rbColorBlack.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorGrey.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorOrange.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorGreen.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorBlue.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorYellow.CheckedChange -= RadioButtonColorOnCheckedChange;

            _rbThicknessLevel1.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel2.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel3.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel4.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel5.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;
            _rbThicknessLevel6.CheckedChange -= RadioButtonLineThicknessOnCheckedChange;

            _toolbarItemDone.Click -= OnDoneButtonClicked;
            _toolbarItemBack.Click -= OnBackButtonClicked;
        }
    }
}
