using _Microsoft.Android.Resource.Designer;

namespace Zalvalix.Common.Droid
{
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource
    {
    }
}
