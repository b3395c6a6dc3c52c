/*
 * Recycler view holder for one work manager list tile. It shows the tile on a WorkManagerItemView,
 * mirrors the model's selection state on a check box, and routes click, long click and check box
 * events back to the model. SetModel binds and subscribes. ReleaseBinding must run before the
 * holder is given another model, because it unsubscribes from whichever model is currently stored.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.Jarvis.App.Droid.Base.Activities;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;

public class WorkManagerListTileViewHolder : RecyclerView.ViewHolder
{
    private readonly WorkManagerItemView  _itemView;
    private WorkManagerListTile           _model;
    
    public WorkManagerListTileViewHolder(View itemView)
        : base(itemView)
    {
        // The as cast leaves _itemView null for any other view type, in which case SetModel only
        // stores the model.
        _itemView = itemView as WorkManagerItemView;
    }

    public CheckBox Checkbox => _itemView.CheckBox;

    public TextView Textview => _itemView.TextView;

    public void SetModel(WorkManagerListTile model)
    {
        _model = model;
        if (_itemView != null)
        {
            _itemView.Bind(model);
            // Invisible, rather than Gone, keeps the check box's space, so the text does not shift
            // when selection mode toggles.
            Checkbox.Visibility = _model.IsSelectionMode ? ViewStates.Visible : ViewStates.Invisible;
            Checkbox.Checked = _model.IsSelected;
            SetupBinding();
        }
    }
    
    public void OnClick(object sender, EventArgs eventArgs)
    {
        // In selection mode, a tap toggles the tile: with IsSelected false, the box becomes
        // checked and OnCheckBoxSelected copies true into the model. Outside selection mode, the
        // tap logs an event and runs the model's Action on its Item.
        if (_model.IsSelectionMode)
        {
            Checkbox.Checked = !_model.IsSelected;
            OnCheckBoxSelected(sender, EventArgs.Empty);
        }
        else if (_model.Action != null)
        {
            var app = (DistoApplication)Android.App.Application.Context;
            if (app?.ActiveActivity is BaseActivity baseActivity)
            {
                baseActivity.LogFirebaseEvent("Folder_RecentlyOpened");
            }
            _model.Action(_model.Item);
        }
    }

    public void OnCheckBoxSelected(object sender, EventArgs eventArgs)
    {
        _model.IsSelected = Checkbox.Checked;
        
        // Entering selection mode is requested on each selection change, but only when the action
        // exists and the tile is not in single selection mode.
        if (_model.ActivateSelectionModeAction != null && !_model.IsSingleSelectionMode)
        {
            _model.ActivateSelectionModeAction();
        }
    }

    public void OnLongClick(object sender, View.LongClickEventArgs longClickEventArgs)
    {
        if (_model.ActivateSelectionModeAction != null && !_model.IsSingleSelectionMode)
        {
            Checkbox.Checked = !_model.IsSelected;
            OnCheckBoxSelected(sender, EventArgs.Empty);
        }
    }

    private void OnSelectionModeChanged(object sender, EventArgs eventArgs)
    {
        Checkbox.Visibility = _model.IsSelectionMode ? ViewStates.Visible : ViewStates.Invisible;
        Checkbox.Checked = _model.IsSelected;
    }
    
    private void SetupBinding()
    {
        if (_itemView != null)
        {
            Checkbox.Click += OnCheckBoxSelected;
            _itemView.Click += OnClick;
            _itemView.LongClick += OnLongClick;
            
        }
        if (_model != null)
        {
            _model.SelectionModeChanged += OnSelectionModeChanged;
        }
    }
    
    public void ReleaseBinding()
    {
        if (_itemView != null)
        {
            _itemView.Click -= OnClick;
            _itemView.LongClick -= OnLongClick;
            Checkbox.Click -= OnCheckBoxSelected;
        }
        if (_model != null)
        {
            _model.SelectionModeChanged -= OnSelectionModeChanged;
        }
    }
}
