using CH.Alrinor.Sdk.Types;

namespace Mono.Android.Tests
{
	public class BindingTests
	{
		/// <summary>Zalvalix.GarnoRix.Wrapper reads a device's connection type as the Java ordinal and Zalvalix.Service.Devices casts it to DeviceConnectionType
		/// (WiFiHotspot 0, WiFiAp 1, Bluetooth 2): the bound enum constants must be stable objects in that order.</summary>
		[Fact]
		public void JavaEnumConstantsAreStableAndKeepTheirOrder ()
		{
			Assert.Same (ConnectionType.Bluetooth, ConnectionType.Bluetooth);
			Assert.NotEqual (ConnectionType.Ble, ConnectionType.Bluetooth);
			Assert.Equal (new [] { 0, 1, 2 }, new [] { ConnectionType.WifiHotspot.Ordinal (), ConnectionType.WifiAP.Ordinal (), ConnectionType.Bluetooth.Ordinal () });
			Assert.Equal ("BLUETOOTH", ConnectionType.Bluetooth.Name ());
		}
	}
}
