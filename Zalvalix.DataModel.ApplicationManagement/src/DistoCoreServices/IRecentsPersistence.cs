/*
 * Keeps the recents list: loads and saves it, exposes work manager items as RecentsItems, and adds
 * or removes plans, scenes, documents and projects given as DistoFile or model objects.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	public interface IRecentsPersistence
	{
		/// <summary>
		/// LoadRecentsList returns the items, while LoadRecents returns nothing.
		/// </summary>
		List<RecentsItem> LoadRecentsList();

		void LoadRecents();

		void SaveRecents();

		void UpdateRecentWorkManagerItems();

		void UpdateRecents();

		/// <summary>
		/// Pushes the recents list item at the first position.
		/// </summary>
		/// <param name="item">The item.</param>
		void PushRecentsListItem(WorkManagerListItem item);

		/// <summary>
		/// Removes the recents list item.
		/// </summary>
		/// <param name="item">The item.</param>
		void RemoveRecentsListItem(WorkManagerListItem item);

		/// <summary>
		/// RecentsItem counterpart of PushRecentsListItem, which takes a WorkManagerListItem.
		/// </summary>
		void PushRecentsItem(RecentsItem item);

		void RemovePlanFromRecents(Document document);

		void RemoveSceneFromRecents(Scene scene);

		/// <summary>
		/// Returns a list of DistoFile, unlike the other remove calls, which return nothing.
		/// </summary>
		List<DistoFile> RemoveProjectFromRecents(DistoFile project);

		IList<WorkManagerListItem> RecentsItems { get; }

		void AddPlanToRecents(DistoFile documentFile);
		void AddSceneToRecents(DistoFile sceneFile);
		void AddProjectToRecents(DistoFile projectFile);
		void AddDistoFileToRecent(DistoFile file);
		void UpdateProjectRecentItems(DistoFile distoFile);
		void AddDocumentToRecents(DistoFile documentFile);
		void RemoveDocumentFromRecents(Document document);
	}
}
