/*
 * Backs the drawing settings page. Five switch view models and a font-size preview are created
 * once. SetModel fills them from the page model, and SetupBinding wires each switch back to a
 * matching model setter, so flipping a toggle writes the new value immediately. ReleaseBinding
 * undoes that wiring. Whether the page was opened modally decides the toolbar button (done or
 * back), where a back press goes, and how the font-size selection page is opened. Subclasses
 * supply the two toolbar buttons.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.SketchAndDocument
{
    public abstract class PageSettingsDrawViewModelBase : PageViewModel<PageSettingsDrawModel>
    {
        /// <summary>
        /// Each switch is created once in the constructor and is readonly, so SetupBinding and
        /// ReleaseBinding always subscribe and unsubscribe on the same instances.
        /// </summary>
        private readonly SwitchViewModelBase _snappingSwitchViewModel;
        private readonly SwitchViewModelBase _sketchOnPhotoSnappingSwitchViewModel;
        private readonly SwitchViewModelBase _distanceShowLabelsSwitchViewModel;
        private readonly SwitchViewModelBase _areaShowLabelsSwitchViewModel;
        private readonly SwitchViewModelBase _circumferenceShowLabelsSwitchViewModel;
        /// <summary>
        /// It is stored as TextViewViewModelBase and exposed as CustomTextViewModelBase.
        /// UpdateValues sets its Text to the localized name of the selected text size.
        /// </summary>
        private readonly TextViewViewModelBase _fontSizePreviewViewModel;

        public event EventHandler FocusMain;

        public SwitchViewModelBase SnappingSwitchViewModel => _snappingSwitchViewModel;
        public SwitchViewModelBase SketchOnPhotoSnappingSwitchViewModel => _sketchOnPhotoSnappingSwitchViewModel;
        public SwitchViewModelBase DistanceShowLabelsSwitchViewModel => _distanceShowLabelsSwitchViewModel;
        public SwitchViewModelBase AreaShowLabelsSwitchViewModel => _areaShowLabelsSwitchViewModel;
        public SwitchViewModelBase CircumferenceShowLabelsSwitchViewModel => _circumferenceShowLabelsSwitchViewModel;
        public CustomTextViewModelBase FontSizePreviewViewModel => _fontSizePreviewViewModel;

        /// <summary>
        /// Only the child view models are built here, and nothing reads Model. Toolbar and values
        /// are filled later in SetModel.
        /// </summary>
        public PageSettingsDrawViewModelBase()
        {
            _distanceShowLabelsSwitchViewModel = new SwitchViewModelBase();
            _areaShowLabelsSwitchViewModel = new SwitchViewModelBase();
            _circumferenceShowLabelsSwitchViewModel = new SwitchViewModelBase();
            _snappingSwitchViewModel = new SwitchViewModelBase();
            _sketchOnPhotoSnappingSwitchViewModel = new SwitchViewModelBase();
            _fontSizePreviewViewModel = new TextViewViewModelBase();
        }

        /// <summary>
        /// Both branches build a fresh toolbar with the settings.draw_settings title at position 2.
        /// Only the button at position 1 differs: a done button when modal, a back button
        /// otherwise, and both come from the subclass.
        /// </summary>
        private void SetupToolbar()
        {
            if (Model.IsModal)
            {
                var toolbarViewModel = new ToolbarViewModel();
                toolbarViewModel.AddLeftItem(GetToolbarDoneButton(1, "settings.done"));
                toolbarViewModel.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.draw_settings"));
                Toolbar.SetViewModel(toolbarViewModel);
            }
            else
            {
                var toolbarViewModel = new ToolbarViewModel();
                toolbarViewModel.AddLeftItem(GetToolbarBackButton(1, "settings.settings"));
                toolbarViewModel.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.draw_settings"));
                Toolbar.SetViewModel(toolbarViewModel);
            }
        }

        /// <summary>
        /// base.SetModel is called before SetupToolbar and UpdateValues because both of them read
        /// Model.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            SetupToolbar();
            UpdateValues();
        }

        /// <summary>
        /// Handlers are attached only when a model exists, since each one writes to Model. With a
        /// null model the switches stay unwired.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();
            if (Model != null)
            {
                _snappingSwitchViewModel.ValueChanged += OnSnappingChanged;
                _sketchOnPhotoSnappingSwitchViewModel.ValueChanged += OnSketchOnPhotoSnappingChanged;
                _distanceShowLabelsSwitchViewModel.ValueChanged += OnDistanceShowLabelsChanged;
                _areaShowLabelsSwitchViewModel.ValueChanged += OnAreaShowLabelsChanged;
                _circumferenceShowLabelsSwitchViewModel.ValueChanged += OnCircumferenceShowLabelsChanged;
            }
        }

        /// <summary>
        /// Like the other switch handlers, this reads the switch's current Value rather than
        /// anything in the event args and passes it to the matching model setter.
        /// </summary>
        private void OnCircumferenceShowLabelsChanged(object sender, EventArgs e)
        {
            Model.SetCircumferenceShowLabels(_circumferenceShowLabelsSwitchViewModel.Value);
        }

        private void OnAreaShowLabelsChanged(object sender, EventArgs e)
        {
            Model.SetAreaShowLabels(_areaShowLabelsSwitchViewModel.Value);
        }

        private void OnDistanceShowLabelsChanged(object sender, EventArgs e)
        {
            Model.SetDistanceShowLabels(_distanceShowLabelsSwitchViewModel.Value);
        }

        /// <summary>
        /// The same null check as SetupBinding guards the unsubscribing. The base release runs
        /// last, mirroring SetupBinding, where the base runs first.
        /// </summary>
        public override void ReleaseBinding()
        {
            if (Model != null)
            {
                _snappingSwitchViewModel.ValueChanged -= OnSnappingChanged;
                _sketchOnPhotoSnappingSwitchViewModel.ValueChanged -= OnSketchOnPhotoSnappingChanged;
                _distanceShowLabelsSwitchViewModel.ValueChanged -= OnDistanceShowLabelsChanged;
                _areaShowLabelsSwitchViewModel.ValueChanged -= OnAreaShowLabelsChanged;
                _circumferenceShowLabelsSwitchViewModel.ValueChanged -= OnCircumferenceShowLabelsChanged;
            }
            base.ReleaseBinding();
        }

        /// <summary>
        /// Subclasses create the toolbar buttons, including what tapping them does. The position is
        /// the toolbar slot, and the text is passed through as given, such as settings.done or
        /// settings.settings.
        /// </summary>
        protected abstract ToolbarImageTextItemViewModel GetToolbarDoneButton(int position, string text);
        protected abstract ToolbarImageTextItemViewModel GetToolbarBackButton(int position, string text);

        /// <summary>
        /// This always returns true, so the default action passed in is never invoked here. A modal
        /// page returns to wherever it was opened from, and any other page goes to the settings
        /// overview.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            if (Model.IsModal)
            {
                PageDoneAction();
            }
            else
            {
                AppContext.TryActivatePage(typeof (PageJarvisSettingsOverviewModel), ActivationArgs.Empty, true);
            }
            return true;
        }

        /// <summary>
        /// Both branches request font list arguments under the same SettingsDrawFontSize key. A
        /// modal page opens the selection page by module and page type inside the settings module,
        /// while a non-modal page activates it by page type alone.
        /// </summary>
        public void ShowFontSizeSelection()
        {
            if (Model.IsModal)
            {
                var fontSizeArgs = Model.GetFontListActivationArgs("SettingsDrawFontSize");
                AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel),
                    typeof(PageSettingsSelectionModel), fontSizeArgs);
            }
            else
            {
                var fontSizeArgs = Model.GetFontListActivationArgs("SettingsDrawFontSize");
                AppContext.TryActivatePage(typeof(PageSettingsSelectionModel), fontSizeArgs, true);
            }
        }

        /// <summary>
        /// This returns to the module and page recorded in ModalArgs.OriginActivationSender and
        /// hands the same ModalArgs back. Within this class it is reached only from HandleBackPress
        /// when IsModal is true.
        /// </summary>
        protected void PageDoneAction()
        {
            AppContext.TryActivateModulePage(
                Model.ModalArgs.OriginActivationSender.Module.GetType(),
                Model.ModalArgs.OriginActivationSender.Page.GetType(),
                Model.ModalArgs);
        }

        private void OnSnappingChanged(object sender, EventArgs e)
        {
            Model.SetSketchSnapping(_snappingSwitchViewModel.Value);
        }

        private void OnSketchOnPhotoSnappingChanged(object sender, EventArgs e)
        {
            Model.SetSketchOnPhotoSnapping(_sketchOnPhotoSnappingSwitchViewModel.Value);
        }

        /// <summary>
        /// This copies the stored settings into the five switches and the preview. The selected
        /// text size goes through TextLocalization, so the model returns a localization key and the
        /// preview shows its translated text.
        /// </summary>
        private void UpdateValues()
        {
            _snappingSwitchViewModel.Value = Model.GetSketchSnapping();
            _sketchOnPhotoSnappingSwitchViewModel.Value = Model.GetSketchOnPhotoSnapping();
            _distanceShowLabelsSwitchViewModel.Value = Model.GetDistanceShowLabels();
            _areaShowLabelsSwitchViewModel.Value = Model.GetAreaShowLabels();
            _circumferenceShowLabelsSwitchViewModel.Value = Model.GetCircumferenceShowLabels();
            _fontSizePreviewViewModel.Text = TextLocalization.GetLocalizedText(Model.GetSelectedTextSize());
        }
    }
}
