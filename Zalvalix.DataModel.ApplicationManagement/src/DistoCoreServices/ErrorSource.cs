namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Library which create the error.
	/// </summary>
	public enum ErrorSource
	{
		/// <summary>
		/// No error at all (zero).
		/// </summary>
		NoError,

		/// <summary>
		/// DISTO framework error.
		/// </summary>
		DistoLibError,

		/// <summary>
		/// Coprocessor error.
		/// </summary>
		CoProceessorError,

		/// <summary>
		/// Imaging error.
		/// </summary>
		ImagingLibError,
		USER_INPUT,
		RUNTIME,
		INTERNAL
	}
}
