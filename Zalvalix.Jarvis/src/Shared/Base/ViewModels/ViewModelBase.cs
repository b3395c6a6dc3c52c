/*
 * Base view model holding Enabled and Visibility state, which raise change events only when the
 * value actually changes. It also exposes shared application services from DistoApplication to
 * subclasses.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Utility;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.InAppBilling;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels
{
    public abstract class ViewModelBase : Zalvalix.Jarvis.App.Droid.Base.ViewModels.ViewModelDroid
    {
        private bool _enabled; // initialized in ViewModelBase()
        private VisibilityStates _visibility; // initialized in ViewModelBase()

        public event EventHandler EnabledChanged;
        public event EventHandler VisibilityChanged;

        /// <summary>
        /// Each of these properties reads DistoApplication on every access. ActiveModule uses an as
        /// cast, so it is null when the active module is not a JarvisModuleModel.
        /// </summary>
        protected ITextLocalization TextLocalization => DistoApplication.TextLocalization;
        public INumberLocalization NumberLocalization => DistoApplication.NumberLocalization;
        protected IInAppBillingService InAppBillingService => DistoApplication.InAppBillingService;
        protected JarvisModuleModel ActiveModule => DistoApplication.AppController.ActiveModule as JarvisModuleModel;
 
        /// <summary>
        /// The defaults are enabled and visible; the setters are bypassed, so no change events fire
        /// during construction.
        /// </summary>
        protected ViewModelBase() : base()
        {
            _enabled = true;
            _visibility = VisibilityStates.Visible;
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Assigning the current value raises no event.
                if (_enabled != value)
                {
                    _enabled = value;
                    NotifyEnabledChanged();
                }
            }
        }
        public VisibilityStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    NotifyVisibilityChanged();
                }
            }
        }
        
        /// <summary>
        /// False maps to Collapsed.
        /// </summary>
        protected VisibilityStates BoolToVisibility(bool visible)
        {
            return visible ? VisibilityStates.Visible : VisibilityStates.Collapsed;
        }
        
        private void NotifyVisibilityChanged() => VisibilityChanged?.Invoke(this, EventArgs.Empty);
        private void NotifyEnabledChanged() => EnabledChanged?.Invoke(this, EventArgs.Empty);
    }
}
