/*
 * Extends IDistoApplication with a settable active AppCompat activity, which ViewHelper reads to
 * reach the current screen.
 */
using System;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.View;
using Zalvalix.DataModel.ApplicationManagement;

namespace Zalvalix.Common.Droid
{
    public interface IDistoDroidApplication : IDistoApplication
    {
        AppCompatActivity ActiveActivity { get; set; }

        void ExecutePermissionAware(Type type, Action action);
    }
}
