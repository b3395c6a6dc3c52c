namespace Zalvalix.Tiles.Api.Wrapper {
    
    
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
    }
}
