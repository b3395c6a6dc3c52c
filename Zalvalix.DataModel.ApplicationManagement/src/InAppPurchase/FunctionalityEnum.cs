/*
 * In-app purchase functionalities numbered explicitly from one, so the default value zero matches
 * no member.
 */
namespace Zalvalix.DataModel.ApplicationManagement.InAppPurchase
{
	public enum FunctionalityEnum
	{
		SmartRoom = 1,
		JpgPdfExport = 2,
		P2PMeasure = 3,
		WorkManagerPro = 4,
		CadExport = 5,
	}
}
