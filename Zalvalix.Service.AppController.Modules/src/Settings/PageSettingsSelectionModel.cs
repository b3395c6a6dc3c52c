/*
 * Drives the shared settings list page. On activation it keeps the sender and the
 * SettingsListActivationArgs built by another settings page. It then serves that page's title,
 * options and Firebase id. Selection reads and writes go back through the callbacks those args
 * carry, so the choice is stored by the page that opened the list.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class PageSettingsSelectionModel : PageModel
    {
        private ActivationSender _activationPage;
        private SettingsListActivationArgs _activationArgs;

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _activationPage = args.Sender;

            // Args of another type keep the args from a previous activation; activation throws
            // only when none were ever received.
            if (args is SettingsListActivationArgs settingsArgs)
            {
                _activationArgs = settingsArgs;
            }

            if (_activationArgs == null)
            {
                throw new ArgumentException("Activation args has to be a settings list activation args");
            }
        }

        public int ItemCount
        {
            get
            {
                return _activationArgs.AvailableOptions.Length;
            }
        }

        public string Title
        {
            get
            {
                return _activationArgs.TitleTextId;
            }
        }

        public ActivationSender ActivationPage
        {
            get
            {
                return _activationPage;
            }
        }

        public string[] AvailableOptions
        {
            get
            {
                return _activationArgs.AvailableOptions;
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Each read calls the owning page's getter, so it reflects the stored setting
                // rather than a cached value.
                return _activationArgs.GetSelectionIndex();
            }
            set
            {
                _activationArgs.SetSelectionIndex(value);
            }
        }

        public string FireBaseId
        {
            get
            {
                return _activationArgs.FireBaseId;
            }
        }

        public string TextAtPosition(int position)
        {
            // Positions at or beyond ItemCount return a placeholder text instead of throwing.
            if (position < ItemCount)
            {
                return _activationArgs.AvailableOptions[position];
            }
            return "No Data";
        }

        public SettingsDrawModalArgs SettingsDrawModalArgs
        {
            get
            {
                return _activationArgs.GetSettingsDrawModalArgs;
            }
        }
    }
}
