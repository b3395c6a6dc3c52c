/*
 * Narrows the length-unit choices of the base settings overview model by removing the
 * US_ft_in_fract entry from both the available and the locked length-unit dictionaries; the
 * constructor passes every service to the base unchanged.
 */
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageJarvisSettingsOverviewModel : PageSettingsOverviewModel
    {
        public PageJarvisSettingsOverviewModel(ITextLocalization textLocalization, INumberLocalization numberLocalization, ISettingsService settingsService, ILicensingService licensingService)
            : base(textLocalization, numberLocalization, settingsService, licensingService)
        {
        }

        public override System.Collections.Generic.IDictionary<LengthUnit, string> AvailableLengthUnits
        {
            get
            {
                // Each read builds a fresh dictionary from the base entries, so edits to the
                // result never reach the base; if the base lacks US_ft_in_fract, all entries pass
                // through.
                return base.AvailableLengthUnits
                    .Where(keyValue => keyValue.Key != LengthUnit.US_ft_in_fract)
                    .ToDictionary(kv => kv.Key, kv => kv.Value);
            }
        }

        public override System.Collections.Generic.IDictionary<LengthUnit, string> AvailableLockedLengthUnits
        {
            get
            {
                // The same filter as AvailableLengthUnits, kept here so the locked list cannot
                // offer that unit either.
                return base.AvailableLockedLengthUnits
                    .Where(keyValue => keyValue.Key != LengthUnit.US_ft_in_fract)
                    .ToDictionary(kv => kv.Key, kv => kv.Value);
            }
        }
    }
}
