/*
 * A read-only contract for looking up localized text by key, with or without substitutions.
 */
namespace Zalvalix.DataModel.Localization
{
	public interface IBasicTextLocalization
	{
		string SelectedLanguage { get; }
		string GetLocalizedText(string key);
		string GetLocalizedText(string key, string substitution);
		string GetLocalizedText(string key, string[] substitutions);
	}
}
