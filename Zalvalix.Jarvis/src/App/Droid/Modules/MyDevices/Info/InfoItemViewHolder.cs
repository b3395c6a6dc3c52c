/*
 * View holder for one info row: title, progress spinner and the row view itself. SetModel stores
 * the item and applies its title, spinner visibility and enabled or disabled look. A click logs
 * the item's analytics event through the application's active activity, then runs the item's
 * Action or opens its trimmed InfoUrl. The click handler is attached once in the constructor, and
 * because holders are reused it always acts on the item bound last.
 */
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Android.Views;
using Android.Content;
using Zalvalix.DataModel.ApplicationManagement.Module.MyDevices.Info;
using Zalvalix.Jarvis.Shared.Utility;
using System;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{
    public class InfoItemViewHolder : RecyclerView.ViewHolder
    {
        private Context _context;
        InfoItem _infoItem;
        TextView _itemTitle;
        ProgressBar _itemProgress;
        View _infoItemView;

        public InfoItemViewHolder(View itemView, Context context) : base(itemView)
        {
            _context = context;
            // Subscribed once per holder, so rebinding does not add handlers.
            itemView.Click += OnInfoBtnClick;
            _infoItemView = itemView;
            _itemTitle = itemView.FindViewById<TextView>(Resource.Id.rec_view_info_item);
            _itemProgress = itemView.FindViewById<ProgressBar>(Resource.Id.rec_view_info_item_progress);
        }

        void OnInfoBtnClick(object sender, EventArgs e)
        {
            // The application context is cast to DistoApplication to reach its active activity.
            DistoApplication zalvalixApplication = (DistoApplication)Android.App.Application.Context;
            // The event is logged only when the active activity is a BaseActivity; otherwise
            // logging is skipped and the click still proceeds.
            if (zalvalixApplication.ActiveActivity != null && zalvalixApplication.ActiveActivity is BaseActivity)
            {
                ((BaseActivity)zalvalixApplication.ActiveActivity).LogFirebaseEvent(_infoItem.FirebaseEventName);
            }

            // An Action takes precedence over InfoUrl.
            if (_infoItem.Action != null)
            {
                _infoItem.Action();
            }
            else
            {
                // Items without an Action need a non-null InfoUrl, because Trim is called on it.
                SyncedLauncher.Open(_infoItem.InfoUrl.Trim());
            }
        }

        public void SetModel(InfoItem info)
        {
            _infoItem = info;

            _itemTitle.Text = info.InfoTitle;
            _itemProgress.Visibility = info.IsProgressVisible ? ViewStates.Visible : ViewStates.Gone;
            if (info.IsDisabled)
            {
                // Making the row non-clickable blocks taps while the item is disabled. The else
                // branch restores clickability, since the holder may be reused.
                _infoItemView.Clickable = false;
                _infoItemView.SetBackgroundResource(Resource.Drawable.device_info_item_btn_disabled);
                _itemTitle.SetTextColor(_context.GetColorStateList(Resource.Color.baseTextColorInactive));
            }
            else
            {
                _infoItemView.Clickable = true;
                _infoItemView.SetBackgroundResource(Resource.Drawable.connect_btn_grey_border);
                _itemTitle.SetTextColor(_context.GetColorStateList(Resource.Color.baseTextColor));
            }
        }
    }
}
