/*
 * Exposes the Android generated resource designer IDs under this project's namespace.
 */
using _Microsoft.Android.Resource.Designer;

namespace Zalvalix.GarnoRix.Wrapper {
    public partial class Resource : _Microsoft.Android.Resource.Designer.Resource {
        
        public Resource() {
        }
    }
}
