using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
	/// <summary>
	/// run-time modules access interface
	/// </summary>
	public interface IModuleAccessor
	{
		/// <summary>
		/// Returns every run-time module known to the accessor; callers get a list, not a live view
		/// they are promised to be able to change.
		/// </summary>
		IList<ModuleModel> GetAll();
	}
}
