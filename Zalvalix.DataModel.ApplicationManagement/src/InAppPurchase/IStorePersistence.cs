using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.InAppPurchase
{
	/// <summary>
	/// Specifies stroe persistence interface.
	/// </summary>
    public interface IStorePersistence
    {
		/// <summary>
		/// Loads the store persistence.
		/// </summary>
		IList<FunctionalityEntry> LoadStorePersistance();

		/// <summary>
		/// Addes the pro funcionality.
		/// </summary>
		/// <param name="entry">The entry.</param>
		IList<FunctionalityEntry> AddFunctionality(FunctionalityEntry entry);

		/// <summary>
		/// Adds the pro funcionalities.
		/// </summary>
		/// <param name="entries">The entries.</param>
		IList<FunctionalityEntry> AddFunctionalities(IList<FunctionalityEntry> entries);

		/// <summary>
		/// Deletes the pro functionality from json file.
		/// </summary>
		/// <param name="entry">The entry.</param>
		IList<FunctionalityEntry> DeleteFunctionality(FunctionalityEntry entry);

		/// <summary>
		/// Clears the store persistence.
		/// </summary>
		void Clear();
	}
}
