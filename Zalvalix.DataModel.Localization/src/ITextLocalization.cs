/*
 * Adds a settable language, the list of available languages and a LanguageChanged event.
 */
using System.Collections.Generic;
namespace Zalvalix.DataModel.Localization
{
	public interface ITextLocalization : IBasicTextLocalization
	{
		event System.EventHandler LanguageChanged;
		new string SelectedLanguage { get; set; }
		IList<string> AvailableLanguages { get; }
	}
}
