/*
 * Exported Android activity, so other apps may start it. When created, it only loads the LaserPage
 * layout as its content.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Zalvalix.GarnoRix.Binding;
using Android.Views;
using Android.Widget;
using Com.Android.Volley.Toolbox;

namespace Zalvalix.GarnoRix;

[Activity(Label = "LaserBLEActivity",Exported = true)]
public class LaserBLEActivity : Activity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        SetContentView(Resource.Layout.LaserPage);
    }

}
