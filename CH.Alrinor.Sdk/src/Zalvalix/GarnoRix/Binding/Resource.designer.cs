using Android.Runtime;

namespace Zalvalix.GarnoRix.Binding
{
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
		public Resource ()
		{
		}
	}
}
