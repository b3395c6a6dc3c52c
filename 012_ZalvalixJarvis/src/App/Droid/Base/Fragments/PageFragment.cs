using System;
using Android.App;
using AndroidX.Fragment.App;
using Zalvatia.Framework.Logging;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;

namespace Zalvalix.Jarvis.App.Droid.Base.Fragments
{
    /// <summary>
    /// Fragment base class for pages
    /// </summary>
    public abstract class PageFragment : AndroidX.Fragment.App.Fragment
    {
        protected ILogger Logger;
        /// <summary>
        /// Static, so all page fragments share the last view model passed to SetViewModel.
        /// </summary>
        protected static PageViewModel Model;

        public PageFragment()
            : base()
        {
            Logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Every subclass returns the same value, since it names PageFragment and not the runtime
        /// type.
        /// </summary>
        public string FragmentId => typeof(PageFragment).AssemblyQualifiedName;
        protected DistoApplication AppContext => (DistoApplication)Application.Context;
        protected Activity ActiveActivity => AppContext.ActiveActivity;

        public void SetViewModel(PageViewModel model)
        {
            Model = model;
        }
    }
}
