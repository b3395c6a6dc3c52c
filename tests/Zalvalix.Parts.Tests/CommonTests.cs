/*
 * Tests of two shared helpers: scaling a bitmap to fit inside a bound, and reading an XML
 * device-model asset.
 */
using Zalvalix.Common.Droid.Modules.MyDevices;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Parts.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ScaledSizeKeepsTheAspectRatioAndFitsTheTighterSide()
        {
            // Traced: 1000/4000 = 0.25 and 1000/3000 ≈ 0.33; the tighter factor 0.25 gives 4000 ×
            // 3000 → 1000 × 750.
            var size = BitmapHelper.GetScaledSize(new BitmapSize(1000, 1000), new BitmapSize(4000, 3000));
            Assert.Equal((1000, 750), (size.Width, size.Height));
        }

        [Fact]
        public void DeviceModelInfoAssetIsReadAndAMissingAssetGivesNullInsteadOfThrowing()
        {
            var assets = new Android.App.Application().Assets;
            Assert.NotNull(new XmlAssetsFileDeserializer<DeviceModelInfo>(assets, "D5 ".GetXmlFileName()).Deserialize());
            // An asset that cannot be found must give null rather than an exception.
            Assert.Null(new XmlAssetsFileDeserializer<DeviceModelInfo>(assets, "Q9".GetXmlFileName()).Deserialize());
        }
    }
}
