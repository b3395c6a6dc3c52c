/*
 * Looks up text through the LocalizationManager singleton, or, when no instance exists, returns
 * the key turned into a readable label by ReworkKey.
 */
namespace Zalvatia.Framework.Localization
{
    public class LocalizationHelper
    {
        public static string GetLocalizedText(string key)
        {
            if (LocalizationManager.Instance == null)
            {
                return TextDictionary.ReworkKey(key);
            }

            return LocalizationManager.Instance.GetLocalizedText(key);
        }
    }
}
