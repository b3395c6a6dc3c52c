/*
 * Base Android activity that tracks its own lifecycle phase, registers itself as the application's
 * active activity on resume, passes permission results on to the application's permission handler,
 * and wraps Firebase Analytics logging. Every Firebase call is gated by
 * ConfigData.IsFirebaseEnabled and goes through one static instance shared by all activities.
 * CreateFirebaseAnalyticsInstance must set that instance before events can be sent. A pending
 * new-document flag on the application becomes a single NewDocument event the next time a screen,
 * or an event named "New", is logged.
 */
using System;
using Android.OS;
using AndroidX.AppCompat.App;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvatia.Framework.Logging;
using Firebase.Analytics;

namespace Zalvalix.Jarvis.App.Droid.Base.Activities
{
    public class BaseActivity : AppCompatActivity
    {
        #region Fields

        /// <summary>
        /// Named after the runtime type, so log lines from subclasses carry the concrete activity
        /// type.
        /// </summary>
        protected readonly ILogger Logger;

        /// <summary>
        /// Static, so the instance created by any activity is used by all of them. It stays null
        /// until CreateFirebaseAnalyticsInstance runs with Firebase enabled.
        /// </summary>
        protected static FirebaseAnalytics _firebaseAnalytics;

        private bool _isResumed;

        /// <summary>
        /// Set in OnCreate and cleared at the first OnResume or OnStop, so it is true only while
        /// the activity is being built and has not yet been shown.
        /// </summary>
        private bool _isCreatingActivity;

        #endregion

        #region Properties

        protected DistoApplication AppContext => (DistoApplication)Application;

        #endregion

        protected BaseActivity()
        {
            Logger = LogManager.GetLogger(GetType());
        }

        public bool IsResumed => _isResumed;

        public bool IsCreatingActivity => _isCreatingActivity;

        #region Creation Lifecycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Logger.Info($"OnCreate {GetType()}");

            _isCreatingActivity = true;
        }

        #endregion

        #region Live Lifecycle

        protected override void OnResume()
        {
            base.OnResume();

            // Runs after base.OnResume and makes this activity the one the application treats as
            // current.
            AppContext.ActiveActivity = this;

            _isResumed = true;
            _isCreatingActivity = false;
        }

        protected override void OnPause()
        {
            // Cleared before base.OnPause, so code reached during the pause already sees the
            // activity as not resumed.
            _isResumed = false;
            base.OnPause();
        }
        #endregion

        #region Other Lifecycle

        protected override void OnStop()
        {
            _isCreatingActivity = false;
            base.OnStop();
        }

        #endregion

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			
            // Results are forwarded only when the application has a handler registered; otherwise
            // only the base class receives them.
            if (AppContext.PermissionHandler != null)
            {
                AppContext.PermissionHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        public void CreateFirebaseAnalyticsInstance()
        {
            if (!AppContext.ConfigData.IsFirebaseEnabled)
            {
                return;
            }

            _firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
        }

        public void SetFirebaseCurrentScreen(string name)
        {
            if (!AppContext.ConfigData.IsFirebaseEnabled)
            {
                return;
            }

            try
            {
                // The pending new-document event is logged first, so it comes before this screen's
                // events.
                if (AppContext.IsNewDocument)
                {
                    LogNewDocumentEvent();
                }

                _firebaseAnalytics.SetCurrentScreen(this, name, null);

                // For example, name "Settings" logs the event "ScreenFlow_Settings". Exceptions
                // from analytics are discarded, so logging never interrupts the screen.
                _firebaseAnalytics.LogEvent("ScreenFlow_" + name, null);
            }
            catch (Exception)
            {
            }
        }

        public void LogFirebaseEvent(string eventName)
        {
            if (!AppContext.ConfigData.IsFirebaseEnabled)
            {
                return;
            }

            try
            {
                // Because of the null-conditional call, nothing is logged while no instance has
                // been created.
                _firebaseAnalytics?.LogEvent(eventName, null);
            }
            catch (Exception)
            {
            }
        }

        public void LogFirebaseEvent(string eventName, Bundle paramsBundle)
        {
            if (!AppContext.ConfigData.IsFirebaseEnabled)
            {
                return;
            }

            try
            {
                // This is an exact, case-sensitive match. "NewDocument" does not match it, so the
                // call made by LogNewDocumentEvent cannot lead back here.
                if (eventName.Equals("New") && AppContext.IsNewDocument)
                {
                    LogNewDocumentEvent();
                }

                _firebaseAnalytics?.LogEvent(eventName, paramsBundle);
            }
            catch (Exception)
            {
            }
        }

        private void LogNewDocumentEvent()
        {
            LogFirebaseEvent("NewDocument", GetModuleNameBundle(AppContext.AppController.ActiveModule));
            // Clearing the flag after logging makes the event fire once each time the application
            // sets the flag.
            AppContext.IsNewDocument = false;
        }

        private Bundle GetModuleNameBundle(ModuleModel module)
        {
            var moduleName = FirebaseUtil.GetModuleName(module);
            Bundle bundle = null;
            // An empty module name yields a null bundle, and the event is then sent without
            // parameters.
            if (!moduleName.Equals(""))
            {
                bundle = new Bundle();
                bundle.PutString("content_type", moduleName);
            }

            return bundle;
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
