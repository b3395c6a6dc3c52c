/*
 * Backs the drawing settings page. Snapping and label flags for several sketch modes pass straight
 * through to the settings service. Text size is stored as a FontSizes name and offered to the
 * shared list page as localized options, together with index getter and setter callbacks.
 * OnActivate records whether the page was opened with SettingsDrawModalArgs and, when the sender's
 * module is the sketch module, stores that sender as the origin for later checks. The font size
 * key is the same one the reality capture settings page uses, so both pages show and change one
 * value.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsDrawModel : PageModel
    {
        /// <summary>
        /// Maps each font size to its text id. A list page index is an entry's position in this
        /// dictionary's enumeration, so with the entries as listed Small is 0 and Largest is 3.
        /// </summary>
        private static readonly Dictionary<FontSizes, string> AvailableFonts = new Dictionary<FontSizes, string>
        {
            { FontSizes.Small, "settings.reality_capture.font_size.small" },
            { FontSizes.Default, "settings.reality_capture.font_size.default" },
            { FontSizes.Large, "settings.reality_capture.font_size.large" },
            { FontSizes.Largest, "settings.reality_capture.font_size.largest" }
        };

        /// <summary>
        /// Replaced on each activation and null when the page was opened with any other kind of
        /// args, which makes IsModal and ComingFromSketchOnPhoto false.
        /// </summary>
        private SettingsDrawModalArgs _modalArgs;

        private readonly ISettingsService _settingsService;
        private readonly ITextLocalization _textLocalization;

        public bool IsModal
        {
            get
            {
                return _modalArgs != null;
            }
        }

        public SettingsDrawModalArgs ModalArgs
        {
            get
            {
                return _modalArgs;
            }
        }

        public bool ComingFromSketchOnPhoto
        {
            get
            {
                // True only when the origin recorded in OnActivate points at a sketch-on-photo
                // page; any null link in the chain yields false.
                return _modalArgs?.OriginActivationSender?.Page is PageSketchOnPhotoModel;
            }
        }

        /// <summary>
        /// SketchAndDoc module opens a separate gl view if the image is a panorama. 
        /// That's why global module adaptor will call the back of the same module twice.
        /// To solve this issue this settings draw page will return to GL view if it is asked from GL view.
        /// </summary>
        public bool ReturnOnGlView
        {
            get;
            private set;
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // The as cast leaves this null for other arg types, which clears modal state left from
            // an earlier activation.
            _modalArgs = args as SettingsDrawModalArgs;

            ReturnOnGlView = _modalArgs?.Sender.Module is ModuleJarvisSketchModel;

            // ComingFromSketchOnPhoto later reads the Page of the sender stored here.
            if (_modalArgs?.Sender.Module is ModuleJarvisSketchModel)
            {
                //GL view is returning, we should memorise Point2D view path.
                _modalArgs.OriginActivationSender = _modalArgs.Sender;
            }
        }

        public PageSettingsDrawModel(ISettingsService settingsService, ITextLocalization textLocalization)
        {
            _settingsService = settingsService;
            _textLocalization = textLocalization;
        }

        /// <summary>
        /// Each snapping and label pair below reads and writes one boolean key directly, with no
        /// caching, so the view sees the stored value.
        /// </summary>
        public void SetSketchSnapping(bool snapping)
        {
            _settingsService.SetSettingValue("sketch.snapping", snapping);
        }

        public bool GetSketchSnapping()
        {
            return _settingsService.GetSettingBoolValue("sketch.snapping");
        }

        public void SetSketchOnPhotoSnapping(bool snapping)
        {
            _settingsService.SetSettingValue("sketch_on_photo.snapping", snapping);
        }

        public bool GetSketchOnPhotoSnapping()
        {
            return _settingsService.GetSettingBoolValue("sketch_on_photo.snapping");
        }
        
        public void SetSketchImportPlanSnapping(bool snapping)
        {
            _settingsService.SetSettingValue("sketch_import_plan.snapping", snapping);
        }

        public bool GetSketchImportPlanSnapping()
        {
            return _settingsService.GetSettingBoolValue("sketch_import_plan.snapping");
        }

        public void SetCircumferenceShowLabels(bool showLabels)
        {
            _settingsService.SetSettingValue("circumference_show.labels", showLabels);
        }

        public bool GetCircumferenceShowLabels()
        {
            return _settingsService.GetSettingBoolValue("circumference_show.labels");
        }

        public void SetAreaShowLabels(bool showLabels)
        {
            _settingsService.SetSettingValue("area_show.labels", showLabels);
        }

        public bool GetAreaShowLabels()
        {
            return _settingsService.GetSettingBoolValue("area_show.labels");
        }

        public void SetDistanceShowLabels(bool showLabels)
        {
            _settingsService.SetSettingValue("distance_show.labels", showLabels);
        }

        public bool GetDistanceShowLabels()
        {
            return _settingsService.GetSettingBoolValue("distance_show.labels");
        }

        /// <summary>
        /// Returns the untranslated text id for the current size; an unparseable stored value falls
        /// back to Default's id.
        /// </summary>
        public string GetSelectedTextSize()
        {
            FontSizes size = GetFontSettingsValue();
            return AvailableFonts[size];
        }

        public int GetFontSelectionIndex()
        {
            FontSizes size = GetFontSettingsValue();
            return AvailableFonts.Keys.ToList().IndexOf(size);
        }

        /// <summary>
        /// Options are the localized font names in dictionary order, and the callbacks convert list
        /// indexes to and from stored sizes. ModalArgs is passed on, and is null when the page is
        /// not modal.
        /// </summary>
        public SettingsListActivationArgs GetFontListActivationArgs(string fireBaseId)
        {
            string[] textToDisplay = Localize(GetAvailableFontSizes());
            return new SettingsListActivationArgs(
                "settings.reality_capture.font_size",
                fireBaseId,
                textToDisplay,
                SetFontSelectionIndex,
                GetFontSelectionIndex,
                ModalArgs);
        }

        private FontSizes GetFontSettingsValue()
        {
            string sizeAsString = _settingsService.GetSettingValue("reality_capture.font_size");
            // Parsing ignores case, so a stored "large" reads as Large; a missing or unknown name
            // becomes Default instead of failing.
            if (!Enum.TryParse(sizeAsString, true, out FontSizes result))
            {
                return FontSizes.Default;
            }
            return result;
        }

        private void SetFontSelectionIndex(int index)
        {
            // Stores the enum name, so index 2 with the listed order writes "Large", which
            // GetFontSettingsValue parses back; an index outside 0 to 3 throws.
            string fontSize = AvailableFonts.Keys.ToArray()[index].ToString();
            _settingsService.SetSettingValue("reality_capture.font_size", fontSize);
        }
        
        private string[] GetAvailableFontSizes()
        {
            return AvailableFonts.Values.ToArray();
        }

        private string[] Localize(string[] strings)
        {
            // A same-length array keeps position i of the localized options aligned with position
            // i of AvailableFonts.
            string[] localized = new string[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                localized[i] = _textLocalization.GetLocalizedText(strings[i]);
            }

            return localized;
        }
    }
}
