/*
 * Shows a dialog for editing a sketch point's colour and description, backed by a
 * DialogPointPropertyViewModel. On view creation it finds the six colour radio buttons and the
 * toolbar items, checks the button that matches the point's current colour, and only then attaches
 * handlers. The colour handler writes the chosen SketchElementColor int straight into the
 * SketchPointPropertyViewModel. The description stays in its edit-text model until Done copies it
 * over and passes the point model to DoneAction. Back, the back item and a touch outside only
 * dismiss, and OnDetach removes the handlers that SetupBinding added.
 */
using Android.Content;
using Android.OS;
using Zalvalix.DataModel.Common.DistoFileModel;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using System;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.PropertyDialogs
{
    public class PointPropertyDialog : CustomDialogFragment<DialogPointPropertyViewModel>
    {
        /// <summary>
        /// This is the same literal the constructor passes to the base, so keep both in step.
        /// </summary>
        public const string Name = "dialog.point_property";

        private CustomRadioButton _rbColorBlack;
        private CustomRadioButton _rbColorGrey;
        private CustomRadioButton _rbColorOrange;
        private CustomRadioButton _rbColorGreen;
        private CustomRadioButton _rbColorBlue;
        private CustomRadioButton _rbColorYellow;
        private ToolbarImageTextItemView _toolbarItemBack;
        private ToolbarImageTextItemView _toolbarItemDone;
        private ToolbarTextItemViewModelBase _toolbarTitelViewModel;
        /// <summary>
        /// Point model read from ViewModel at view creation and edited in place by the colour
        /// handler.
        /// </summary>
        private SketchPointPropertyViewModel _pointPropertyViewModel;
        /// <summary>
        /// Holds the description during editing; OnDoneButtonClicked is the only place its Text
        /// reaches the point model.
        /// </summary>
        private EditTextViewModelBase _descriptionViewModel;

        public PointPropertyDialog() : base("dialog.point_property")
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A touch outside closes the dialog without calling DoneAction.
            Dialog.SetCanceledOnTouchOutside(true);
            return inflater.Inflate(Resource.Layout.PointPropertyDialog, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            _pointPropertyViewModel = ViewModel.PointPropertyViewModel;

            // Every lookup in this method uses the line-property resource ids, including the
            // description and title ids, so the PointPropertyDialog layout has to define views
            // under those ids.
            _toolbarItemBack = view.FindViewById<ToolbarImageTextItemView>(Resource.Id.dialog_line_property_toolbar_item_back);
            _toolbarItemDone = view.FindViewById<ToolbarImageTextItemView>(Resource.Id.dialog_line_property_toolbar_item_done);

            _toolbarItemBack.SetViewModel(new ToolbarImageTextItemViewModel(ToolbarItemPosition.Left, "sketch.line.property.back", Resource.Drawable.ic_arrow_back_anthracite));
            _toolbarItemDone.SetViewModel(new ToolbarImageTextItemViewModel(ToolbarItemPosition.Right, "sketch.line.property.done", Resource.Drawable.ic_ok_primary));

            _rbColorBlack = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_black);
            _rbColorGrey = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_grey);
            _rbColorOrange = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_orange);
            _rbColorGreen = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_green);
            _rbColorBlue = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_blue);
            _rbColorYellow = view.FindViewById<CustomRadioButton>(Resource.Id.line_property_color_yellow);

            // Seeded with the point's current description.
            _descriptionViewModel = new EditTextViewModelBase
                                        {
                                            UseZalvalixAppDefaultBackground = false,
                                            Hint = ViewModel.LocalizedDescriptionHint,
                                            Text = _pointPropertyViewModel.PointDescription
                                        };

            view.FindViewById<CustomEditText>(Resource.Id.line_property_description).SetViewModel(_descriptionViewModel);

            _toolbarTitelViewModel = new ToolbarTextItemViewModelBase(ToolbarItemPosition.Left, "general.dialog.point_property");
            view.FindViewById<Toolbar.ToolbarTextItem.ToolbarTextItemView>(Resource.Id.line_property_toolbar_title_text_item).SetViewModel(_toolbarTitelViewModel);

            // Runs before SetupBinding, so checking the initial colour does not invoke the handler
            // and write back into the model.
            SetWidgetsState(_pointPropertyViewModel);

            SetupBinding();
        }

        public override void OnDetach()
        {
            // Unsubscribes before the base detaches, so the views stop calling into this fragment.
            ReleaseBinding();
            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Dismisses only; DoneAction is skipped and any description edit is dropped.
            Dismiss();
        }

        /// <summary>
        /// Checks the button for the stored PointColor int; any value other than the six listed
        /// colours throws ArgumentOutOfRangeException during view creation.
        /// </summary>
        private void SetWidgetsState(SketchPointPropertyViewModel viewModel)
        {
            switch (viewModel.PointColor)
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
        }

        /// <summary>
        /// CheckedChange fires on uncheck too, and the guard ignores that, so only a button turning
        /// on stores its colour. The resource id picks the SketchElementColor; for example, the
        /// line_property_color_orange button stores (int)SketchElementColor.Orange as PointColor. A
        /// sender that is not a CustomRadioButton gives a null id and falls through to the throwing
        /// default.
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
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Black;
                    break;
                case Resource.Id.line_property_color_grey:
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Grey;
                    break;
                case Resource.Id.line_property_color_orange:
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Orange;
                    break;
                case Resource.Id.line_property_color_green:
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Green;
                    break;
                case Resource.Id.line_property_color_blue:
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Blue;
                    break;
                case Resource.Id.line_property_color_yellow:
                    _pointPropertyViewModel.PointColor = (int)SketchElementColor.Yellow;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnDoneButtonClicked(object sender, EventArgs e)
        {
            // Copies the description first, so DoneAction receives it along with the colour the
            // handler has already written.
            _pointPropertyViewModel.PointDescription = _descriptionViewModel.Text;
            ViewModel.DoneAction(_pointPropertyViewModel);
            Dismiss();
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            // Leaves without calling DoneAction, although the point model may already hold a
            // colour changed by the handler.
            Dismiss();
        }

        /// <summary>
        /// All six colour buttons share one handler, which tells them apart by Id; ReleaseBinding
        /// must mirror this list.
        /// </summary>
        private void SetupBinding()
        {
            _rbColorBlack.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorGrey.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorOrange.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorGreen.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorBlue.CheckedChange += RadioButtonColorOnCheckedChange;
            _rbColorYellow.CheckedChange += RadioButtonColorOnCheckedChange;

            _toolbarItemDone.Click += OnDoneButtonClicked;
            _toolbarItemBack.Click += OnBackButtonClicked;
        }

        /// <summary>
        /// Removes exactly the handlers that SetupBinding added.
        /// </summary>
        private void ReleaseBinding()
        {
            _rbColorBlack.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorGrey.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorOrange.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorGreen.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorBlue.CheckedChange -= RadioButtonColorOnCheckedChange;
            _rbColorYellow.CheckedChange -= RadioButtonColorOnCheckedChange;

            _toolbarItemDone.Click -= OnDoneButtonClicked;
            _toolbarItemBack.Click -= OnBackButtonClicked;
        }
    }
}
