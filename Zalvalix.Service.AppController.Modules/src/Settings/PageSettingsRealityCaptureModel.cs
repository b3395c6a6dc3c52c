/*
 * Backs the reality capture settings page, which manages only the measurement text size. The size
 * is stored as a FontSizes name under reality_capture.font_size and offered to the shared list
 * page as localized options with index callbacks. The drawing settings page reads and writes the
 * same key with the same size table, so a change on either page shows on both.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.SketchAndDoc.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsRealityCaptureModel : PageModel
    {
        /// <summary>
        /// List indexes are positions in this dictionary's enumeration; with the entries as listed,
        /// index 0 is Small and 3 is Largest.
        /// </summary>
        private static readonly Dictionary<FontSizes, string> AvailableFonts = new Dictionary<FontSizes, string>
        {
            { FontSizes.Small, "settings.reality_capture.font_size.small" },
            { FontSizes.Default, "settings.reality_capture.font_size.default" },
            { FontSizes.Large, "settings.reality_capture.font_size.large" },
            { FontSizes.Largest, "settings.reality_capture.font_size.largest" }
        };

        private readonly ISettingsService _settingsService;
        private readonly ITextLocalization _textLocalization;

        public PageSettingsRealityCaptureModel(ISettingsService settingsService, ITextLocalization textLocalization)
        {
            _settingsService = settingsService;
            _textLocalization = textLocalization;
        }

        public string GetSelectedTextSize()
        {
            FontSizes size = GetFontSettingsValue();
            // Returns the untranslated text id, not the localized name.
            return AvailableFonts[size];
        }

        public int GetFontSelectionIndex()
        {
            FontSizes size = GetFontSettingsValue();
            return AvailableFonts.Keys.ToList().IndexOf(size);
        }

        public SettingsListActivationArgs GetFontListActivationArgs(string fireBaseId)
        {
            string[] textToDisplay = Localize(GetAvailableFontSizes());
            return new SettingsListActivationArgs(
                "settings.reality_capture.font_size",
                fireBaseId,
                textToDisplay,
                SetFontSelectionIndex,
                GetFontSelectionIndex);
        }

        private FontSizes GetFontSettingsValue()
        {
            string sizeAsString = _settingsService.GetSettingValue("reality_capture.font_size");
            // Case is ignored, and a missing or unknown name falls back to Default.
            if (!Enum.TryParse(sizeAsString, true, out FontSizes result))
            {
                return FontSizes.Default;
            }
            return result;
        }

        private void SetFontSelectionIndex(int index)
        {
            // Writes the enum name for the chosen position, so index 1 stores Default; an index
            // outside the four entries throws.
            string fontSize = AvailableFonts.Keys.ToArray()[index].ToString();
            _settingsService.SetSettingValue("reality_capture.font_size", fontSize);
        }

        private string[] GetAvailableFontSizes()
        {
            return AvailableFonts.Values.ToArray();
        }

        private string[] Localize(string[] strings)
        {
            // The same length and order let position i of the shown options match position i of
            // AvailableFonts.
            string[] localized = new string[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                localized[i] = _textLocalization.GetLocalizedText(strings[i]);
            }

            return localized;
        }
    }
}
