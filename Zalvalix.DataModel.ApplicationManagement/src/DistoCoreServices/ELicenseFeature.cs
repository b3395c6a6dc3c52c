namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// License features.
	/// </summary>
	public enum ELicenseFeature
	{
		/// <summary>
		/// The sketch and document feature.
		/// </summary>
		SketchAndDocument,

		/// <summary>
		/// The dxf export feature.
		/// </summary>
		ExportDxf
	}
}
