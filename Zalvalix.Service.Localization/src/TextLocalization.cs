/*
 * Connects the service's text localization interfaces to the shared LocalizationManager instance
 * and keeps the selected language in step with the "language" setting. The constructor applies the
 * stored setting and subscribes to setting changes. Every language change goes through the
 * SelectedLanguage setter, which raises LanguageChanged only when the value differs. With no
 * manager instance, reads return empty or null and lookups fall back to reworking the key.
 */
using System;
using System.Collections.Generic;

using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.Common.Settings;
using Zalvatia.Framework.Localization;

namespace Zalvalix.Service.Localization
{
	public class TextLocalization : ITextLocalization, IBasicTextLocalization
	{
		public event EventHandler LanguageChanged;

		public string SelectedLanguage
		{
			get
			{
				var localizationManager = LocalizationManager;
				if(localizationManager == null)
					return "";
				else
					return localizationManager.GetLanguage();
			}

			set
			{
				var localizationManager = LocalizationManager;
				if(localizationManager != null)
				{
					// The current language is compared first so that setting the same value again
					// raises no event; with no manager the assignment is ignored.
					if(SelectedLanguage != value)
					{
						localizationManager.SetLanguage(value);
						NotifyLanguageChanged();
					}
				}
			}
		}

		public IList<string> AvailableLanguages
		{
			get
			{
				var localizationManager = LocalizationManager;
				return (localizationManager == null ? null : localizationManager.Languages);
			}
		}

		/// <summary>
		/// The singleton is read on each access rather than cached, so an instance created later is
		/// picked up.
		/// </summary>
		private LocalizationManager LocalizationManager { get { return Zalvatia.Framework.Localization.LocalizationManager.Instance; } }

		public TextLocalization(ISettingsService settingsService)
		{
			// Assigning through the property means that a missing manager at construction leaves
			// no language applied.
			SelectedLanguage = settingsService.GetSettingValue("language");
			settingsService.SettingsChanged += OnSettingsChanged;
		}

		public void OnSettingsChanged(object sender, Zalvalix.DataModel.ApplicationManagement.Settings.SettingsChangedEventArgs eventArgs)
		{
			SettingEntry entry = eventArgs.Setting;
			// Changes to any other setting are ignored.
			if (entry.Id == "language")
			{
				SelectedLanguage = entry.Value;
			}
		}

		public string GetLocalizedText(string key)
		{
			// Without a manager, all three overloads ignore substitutions and return only the
			// reworked key.
			if(LocalizationManager == null)
				return TextDictionary.ReworkKey(key);
			else
				return LocalizationManager.GetLocalizedText(key);
		}

		public string GetLocalizedText(string key, string substitution)
		{
			if(LocalizationManager == null)
				return TextDictionary.ReworkKey(key);
			else
				return LocalizationManager.GetLocalizedText(key, substitution);
		}

		public string GetLocalizedText(string key, string[] substitutions)
		{
			if(LocalizationManager == null)
				return TextDictionary.ReworkKey(key);
			else
				return LocalizationManager.GetLocalizedText(key, substitutions);
		}

		private void NotifyLanguageChanged()
		{
			// The null check skips raising the event when there are no subscribers.
			if(LanguageChanged != null)
			{
				LanguageChanged(this, EventArgs.Empty);
			}
		}
	}
}
