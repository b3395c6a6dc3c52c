/*
 * Builds default names for new projects, documents and scenes, and a default export file name.
 * Each getter formats the current local time with GetDateTimeString and passes it to a
 * localization key as its single substitution. Each call reads DateTime.Now on its own, so two
 * calls can produce different timestamps.
 */
using System;
namespace Zalvalix.DataModel.Localization
{
	public static class DefaultNameHelper
	{
		public const string DefaultProjectNameKey = "work_manager.dialog.default_project_name";
		public const string DefaultDocumentNameKey = "work_manager.dialog.default_document_name";
		public const string DefaultSceneNameKey = "work_manager.dialog.default_scene_name";
		public const string DistoExportNameKey = "disto.export.default_filename";
		/// <summary>
		/// Produces a four-digit year, month and day joined by hyphens, then a space, then 24-hour
		/// hours, minutes and seconds with no separators and no colons.
		/// </summary>
		public const string DefaultDateTimeFormat = "yyyy-MM-dd HHmmss";
		public static string GetDefaultProjectName(ITextLocalization textLocalization)
		{
			string dateTimeString = GetDateTimeString(DateTime.Now);
			return textLocalization.GetLocalizedText("work_manager.dialog.default_project_name", dateTimeString);
		}
		public static string GetDefaultDocumentName(ITextLocalization textLocalization)
		{
			string dateTimeString = GetDateTimeString(DateTime.Now);
			return textLocalization.GetLocalizedText("work_manager.dialog.default_document_name", dateTimeString);
		}
		public static string GetDefaultSceneName(ITextLocalization textLocalization)
		{
			string dateTimeString = GetDateTimeString(DateTime.Now);
			return textLocalization.GetLocalizedText("work_manager.dialog.default_scene_name", dateTimeString);
		}
		public static string GetDistoExportName(ITextLocalization textLocalization)
		{
			string dateTimeString = GetDateTimeString(DateTime.Now);
			return textLocalization.GetLocalizedText("disto.export.default_filename", dateTimeString);
		}
		public static string GetDateTimeString(DateTime time)
		{
			// The hyphens are literal characters, so they stay the same under any culture.
			return time.ToString("yyyy-MM-dd HHmmss");
		}
	}
}
