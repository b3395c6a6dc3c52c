/*
 * Single-task activity hosting sketch modules; the window pans, rather than resizing, when the
 * soft keyboard opens.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules;

[Activity(LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustPan, Label = "JarvisSketchActivity")]
public class JarvisSketchActivity : ModuleActivity
{
}
