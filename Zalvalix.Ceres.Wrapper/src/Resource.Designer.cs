namespace Zalvalix.Ceres.Wrapper
{
	/// <summary>
	/// Helper class used by legacy code to allow #define tests against its constants.
	/// </summary>
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
	}
}
