using System.Collections.Generic;

namespace Zalvatia.Framework.Localization
{
    /// <summary>
    /// Supplies translations by key and lists the languages it offers.
    /// </summary>
    public interface ITranslationProvider
	{
		object Translate(string key);
		/// <summary>
		/// Property to get languages avialable
		/// </summary>
		IList<string> Languages { get; }
	}
}
