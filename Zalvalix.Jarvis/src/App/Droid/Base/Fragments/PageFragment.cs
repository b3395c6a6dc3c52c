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
        /// Per instance, so each page fragment keeps the view model passed to its SetViewModel.
        /// </summary>
        protected PageViewModel Model;

        public PageFragment()
            : base()
        {
            Logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Each subclass returns its own value, since it names the runtime type and not PageFragment
        /// itself.
        /// </summary>
        public string FragmentId => GetType().AssemblyQualifiedName;
        protected DistoApplication AppContext => (DistoApplication)Application.Context;
        protected Activity ActiveActivity => AppContext.ActiveActivity;

        public void SetViewModel(PageViewModel model)
        {
            Model = model;
        }
    }
}
