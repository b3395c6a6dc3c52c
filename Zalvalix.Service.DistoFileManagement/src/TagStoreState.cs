/*
 * Names the three initialisation states a tag store can be in.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.DistoFileManagement
{
    public enum TagStoreState
    {
        NotInitialized,
        Initiliazing,
        Initalized
    }
}
