#pragma warning disable 1591

namespace Telrenex.Api.AndroidWrapper {
	
	
	/// <summary>
	///  Represents all application resources.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	[System.Runtime.CompilerServices.IgnoresAccessChecksTo("Xamarin.Android.Build.Tasks")]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
