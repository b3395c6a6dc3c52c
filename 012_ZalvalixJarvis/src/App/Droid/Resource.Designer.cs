using _Microsoft.Android.Resource.Designer;

namespace Zalvalix.Jarvis.App.Droid
{
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource
    {
    }
}
