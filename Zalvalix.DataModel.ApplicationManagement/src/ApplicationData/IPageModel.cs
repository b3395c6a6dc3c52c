using Zalvalix.DataModel.Localization;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
	/// <summary>
	/// Page lifecycle contract used by the navigation framework; the documented order is
	/// OnActivate, then OnModuleActivate on entry, and OnModuleDeactivate before OnDeactivate on
	/// exit.
	/// </summary>
	public interface IPageModel
	{
		/// <summary>
		/// Call if a new user info is available.
		/// </summary>
		event EventHandler<UserInfoEventArgs> UserInfoOccured;

		/// <summary>
		/// Occures when a zip file is requested.
		/// </summary>
		event EventHandler<ZipFileArgs> ZipFileRequest;

		/// <summary>
		/// Called if a module is deactivate.
		/// This function is called before the OnDeactivate() function.
		/// </summary>
		void OnModuleDeactivate();

		/// <summary>
		/// Called when the page is shown to the user.
		/// Override this function to implement actions.
		/// </summary>
		void OnActivate(ActivationArgs args);

		/// <summary>
		/// Called by the framework to determine if current page should be added to back stack.
		/// </summary>
		bool ShouldAddToBackStack(ActivationArgs args);

		/// <summary>
		/// Called when the page is deactivated.
		/// Override this function to implement actions (e.g. reset or unsubscribe events).
		/// </summary>
		/// <param name="newModule">The module of the new page</param>
		/// <param name="newPage">The new page</param>
		void OnDeactivate(Type newModule, Type newPage);

		/// <summary>
		/// Called after the module is activated.
		/// This function is called after the OnActivate() function.
		/// </summary>
		void OnModuleActivate();

		/// <summary>
		/// Raises UserInfoOccured with the given text as is; use NotifyLocalizedUserInfo when the
		/// message must be translated by text id.
		/// </summary>
		void NotifyUserInfo(string message);

		/// <summary>
		/// Notifies for a localized message.
		/// </summary>
		/// <param name="textId">The id for the localized text message.</param>
		void NotifyLocalizedUserInfo(string textId);

		/// <summary>
		/// Notifies a user information when exporting.
		/// </summary>
		/// <param name="textId">The text id.</param>
		/// <param name="fullPath">The full path.</param>
		void NotifyUserInfoForExport(string textId, string fullPath);

		/// <summary>
		/// Gets the error code from the given exception.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <returns>An error code or 0.</returns>
		int GetErrorCode(Exception exception);

		/// <summary>
		/// Gets called when a project is reloaded from the cloud.
		/// </summary>
		/// <param name="args">Activation arguments.</param>
		void OnReload(ActivationArgs args);
	}
}
