using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;

/// <summary>
/// One tile of a work manager list: the item's name and the checkbox used in selection mode.
/// </summary>
public class WorkManagerItemView : LinearLayout
{
    public WorkManagerItemView(Context context) : this(context, null)
    {
    }

    public WorkManagerItemView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        LayoutInflater.From(context).Inflate(Resource.Layout.work_manager_list_item, this, true);
        CheckBox = FindViewById<CheckBox>(Resource.Id.cbWorkManagerItem);
        TextView = FindViewById<TextView>(Resource.Id.tvWorkManagerItemName);
    }

    public CheckBox CheckBox { get; }

    public TextView TextView { get; }

    public void Bind(WorkManagerListTile tile)
    {
        TextView.Text = tile.Name;
    }
}
