/*
 * Backs the settings overview page. It supplies the preview texts shown beside each section, the
 * language and unit lists offered through the shared list page, a license check and a reset.
 * Language and unit entries go to SettingsListActivationArgs as localized option arrays plus index
 * getter and setter callbacks, so the list page deals only in positions while this class maps them
 * to stored keys. Choosing a length unit also writes matching area and volume units, and choosing
 * Japanese replaces a non-metric length unit with the first available unit. ResetToDefaultValues
 * restores the service's defaults and then raises SettingsReset.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsOverviewModel : PageModel
    {
        /// <summary>
        /// Raised only after the settings service has restored its defaults.
        /// </summary>
        public event EventHandler SettingsReset;

        private readonly ITextLocalization _textLocalization;
        private readonly INumberLocalization _numberLocalization;
        private readonly ISettingsService _settingsService;
        private readonly ILicensingService _licensingService;

        public PageSettingsOverviewModel(ITextLocalization textLocalization, INumberLocalization numberLocalization, ISettingsService settingsService, ILicensingService licensingService)
        {
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _settingsService = settingsService;
            _licensingService = licensingService;
        }

        /// <summary>
        /// Several previews return an empty string, so those overview rows show no summary text.
        /// </summary>
        public string GeneralPreview
        {
            get
            {
                return string.Empty;
            }
        }

        public string UserPreview
        {
            get
            {
                return _settingsService.GetSettingValue("user.user_name");
            }
        }

        public string UnitPreview
        {
            get
            {
                // Looks up a text id built from the stored unit name, so Meter becomes
                // settings.unit.meter.
                return GetLocalizedUnitText(_settingsService.GetSettingValue("unit.length"));
            }
        }

        public string LanguagePreview
        {
            get
            {
                return GetLanguageTextId(_settingsService.GetSettingValue("language"));
            }
        }

        public string RealityCapturePreview
        {
            get
            {
                return string.Empty;
            }
        }

        public string DrawSettingsPreview
        {
            get
            {
                return string.Empty;
            }
        }

        public string AccessoriesPreview
        {
            get
            {
                return string.Empty;
            }
        }
        public string OnboardingPreview
        {
            get
            {
                return string.Empty;
            }
        }

        public string[] AvailableLanguages
        {
            get
            {
                return _textLocalization.AvailableLanguages.ToArray();
            }
        }

        public virtual IDictionary<LengthUnit, string> AvailableLengthUnits
        {
            get
            {
                return _numberLocalization.AvailableLengthUnits;
            }
        }

        public virtual IDictionary<LengthUnit, string> AvailableLockedLengthUnits
        {
            get
            {
                // Only a stored language of exactly ja selects the Japan-specific unit set; any
                // other value, including another casing, gets the full set.
                if (_settingsService.GetSettingValue("language").Equals("ja"))
                {
                    return _numberLocalization.AvailableLengthUnitsForJapan;
                }
                else { return _numberLocalization.AvailableLengthUnits; }

            }

        }

        public string SoundsPreview
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsSketchAndDocumentLicensed
        {
            get
            {
                // When there is no licensing service, the feature counts as licensed.
                return _licensingService?.CheckFeature(ELicenseFeature.SketchAndDocument) ?? true;
            }
        }

        public void ResetToDefaultValues()
        {
            // Defaults are restored first so that SettingsReset handlers read the new values.
            _settingsService.ResetDefaultValues();
            NotifySettingsReset();
        }

        private void NotifySettingsReset()
        {
            SettingsReset?.Invoke(this, EventArgs.Empty);
        }

        public SettingsListActivationArgs GetLanguageListActivationArgs(string fireBaseId)
        {
            // Options keep the order of AvailableLanguages, so index i in the list page is the
            // language at index i there; both callbacks rely on this.
            var availableLanguages = AvailableLanguages.Select(GetLanguageTextId).ToArray();
            return new SettingsListActivationArgs(
                "settings.language",
                fireBaseId,
                availableLanguages,
                SetSelectedLanguageIndex,
                GetSelectedLanguageIndex);
        }

        private string GetLanguageTextId(string key)
        {
            // Normalizes a language key into a text id, so pt-BR gives language.pt_br.
            string textIdKey = key.Replace("-", "_").ToLower();
            return _textLocalization.GetLocalizedText("language." + textIdKey);
        }

        private string GetLocalizedUnitText(string unitKey)
        {
            return _textLocalization.GetLocalizedText("settings.unit." + unitKey.ToLower());
        }

        private int GetSelectedLanguageIndex()
        {
            string language = _settingsService.GetSettingValue("language");
            // Returns -1 when the stored language is not in the available list.
            return _textLocalization.AvailableLanguages.IndexOf(language);
        }

        private void SetSelectedLanguageIndex(int index)
        {
            string language = _textLocalization.AvailableLanguages[index];
            _settingsService.SetSettingValue("language", language);

            // After a switch to ja, a non-metric length unit is replaced by the first entry of
            // AvailableLengthUnits. This goes through the normal unit path, which also rewrites
            // the area and volume units.
            if (language.Equals("ja") && !IsSetToMetricUnit()) { SetSelectedUnitIndex(0); }
        }

        private bool IsSetToMetricUnit()
        {
            string unitKey = _settingsService.GetSettingValue("unit.length");
            // Only the Centimeter, Meter and Millimeter names count; any other stored value,
            // Centimeter1 included, returns false.
            return unitKey.Equals(LengthUnit.Centimeter.ToString()) || unitKey.Equals(LengthUnit.Meter.ToString()) ||
                   unitKey.Equals(LengthUnit.Millimeter.ToString());
        }

        public SettingsListActivationArgs GetUnitListActivationArgs(string firebaseId, bool lockUnits = false)
        {
            string[] availableUnits;
            // With lockUnits the displayed names come from the locked set, while the index
            // callbacks always resolve positions in AvailableLengthUnits.
            availableUnits = lockUnits ? AvailableLockedLengthUnits.Values.ToArray() : AvailableLengthUnits.Values.ToArray();

            return new SettingsListActivationArgs(
                "settings.unit",
                firebaseId,
                availableUnits,
                SetSelectedUnitIndex,
                GetSelectedUnitIndex);
        }

        private int GetSelectedUnitIndex()
        {
            // Parsing is case sensitive and a failed parse leaves the enum's zero value; a unit
            // missing from the keys gives -1.
            Enum.TryParse(
                _settingsService.GetSettingValue("unit.length"),
                false,
                out LengthUnit selectedUnit);

            return AvailableLengthUnits.Keys.ToList().IndexOf(selectedUnit);
        }

        private void SetSelectedUnitIndex(int index)
        {
            // Positions follow the enumeration order of AvailableLengthUnits; an index beyond its
            // count throws.
            LengthUnit selectedUnit = AvailableLengthUnits.ElementAt(index).Key;

            _settingsService.SetSettingValue("unit.length", selectedUnit.ToString());

            AreaUnit areaUnit;

            // Metric units map to their own square unit, FeetAndInches to square inches, the yard,
            // foot and inch variants to square feet, and anything unlisted to square meters. For
            // example, choosing Yard stores Yard, SquareFoot and CubicFoot.
            switch (selectedUnit)
            {
                case LengthUnit.Centimeter:
                case LengthUnit.Centimeter1:
                    areaUnit = AreaUnit.SquareCentimeter;
                    break;
                case LengthUnit.Meter:
                    areaUnit = AreaUnit.SquareMeter;
                    break;
                case LengthUnit.Millimeter:
                    areaUnit = AreaUnit.SquareMillimeter;
                    break;
                case LengthUnit.FeetAndInches:
                    areaUnit = AreaUnit.SquareInch;
                    break;
                case LengthUnit.Yard:
                case LengthUnit.YardFoot1:
                case LengthUnit.YardFeetInches:
                case LengthUnit.Yard2:
                    areaUnit = AreaUnit.SquareFoot;
                    break;
                case LengthUnit.Foot:
                case LengthUnit.FeetInchesDecimal:
                case LengthUnit.Inch:
                case LengthUnit.InchFraction:
                    areaUnit = AreaUnit.SquareFoot;
                    break;
                default:
                    areaUnit = AreaUnit.SquareMeter;
                    break;
            }

            _settingsService.SetSettingValue("unit.area", areaUnit.ToString());

            // Volume uses a coarser split. The four metric units give cubic meters, FeetAndInches
            // gives cubic inches, and every other unit, including those whose area defaulted to
            // square meters, gives cubic feet.
            if (selectedUnit == LengthUnit.Centimeter ||
                selectedUnit == LengthUnit.Centimeter1 ||
                selectedUnit == LengthUnit.Millimeter ||
                selectedUnit == LengthUnit.Meter)
            {
                _settingsService.SetSettingValue("unit.volume", VolumeUnit.CubicMeter.ToString());
            }
            else if (selectedUnit == LengthUnit.FeetAndInches)
            {
                _settingsService.SetSettingValue("unit.volume", VolumeUnit.CubicInch.ToString());
            }
            else
            {
                _settingsService.SetSettingValue("unit.volume", VolumeUnit.CubicFoot.ToString());
            }

        }
    }
}
