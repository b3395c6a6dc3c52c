/*
 * Base contract for view models, giving each one access to the shared IDistoJarvisApplication
 * object.
 */
using Zalvalix.Common.Droid;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels;

public interface IViewModel
{
    IDistoJarvisApplication DistoApplication { get; }

}
