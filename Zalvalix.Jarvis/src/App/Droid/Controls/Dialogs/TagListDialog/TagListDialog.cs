/*
 * Shows project tags and item tags in grids, with a button to add a tag of either kind and a done
 * button. Which lists appear depends on ShowBoth, ShowProject and ShowItem. The inflated layout
 * decides how hidden parts are removed: when ProjectLayout and ItemLayout exist, whole columns are
 * hidden and the remaining column is rebalanced; otherwise the individual views are hidden. Each
 * tag adapter receives Dismiss as a callback, and each button runs its view model action and
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;

namespace Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog
{
    public class TagListDialog : CustomDialogFragment<DialogTagListViewModel>
    {
        private const int SpanCountLandscape = 1;
        private const int SpanCountPortrait = 3;
        public const string Name = "dialog.tag_list";

        TextView _title;
        TextView _projectDescription;
        TextView _itemDescription;
        CustomRecyclerView _projectRecyclerView;
        DialogTagListItemAdapter _projectAdapter;
        CustomRecyclerView _itemRecyclerView;
        DialogTagListItemAdapter _itemAdapter;
        Button _addProjectTag;
        Button _addItemTag;
        Button _done;
        LinearLayout _projectLayout;
        LinearLayout _itemLayout;
        View _verticalDivider;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagListDialog"/> class.
        /// </summary>
        public TagListDialog()
            : base(Name)
        {
        }

        /// <inheritdoc />
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.Dialog.SetCanceledOnTouchOutside(false);

            return inflater.Inflate(Resource.Layout.TagListDialogView, container, false);
        }

        protected override void OnViewCreatedHook(View view, Bundle savedInstanceState)
        {
            base.OnViewCreatedHook(view, savedInstanceState);

            _title = view.FindViewById<TextView>(Resource.Id.TitleText);
            _title.Text = this.ViewModel.Title;

            _projectDescription = view.FindViewById<TextView>(Resource.Id.ProjectDescriptionText);
            _projectDescription.Text = this.ViewModel.ProjectDescription;

            _itemDescription = view.FindViewById<TextView>(Resource.Id.ItemDescriptionText);
            _itemDescription.Text = this.ViewModel.ItemDescription;

            _addProjectTag = view.FindViewById<Button>(Resource.Id.AddProjectTag);
            _addProjectTag.Text = this.ViewModel.AddProjectTagText;

            _addItemTag = view.FindViewById<Button>(Resource.Id.AddItemTag);
            _addItemTag.Text = this.ViewModel.AddItemTagText;

            _projectRecyclerView = view.FindViewById<CustomRecyclerView>(Resource.Id.ProjectListView);
            _projectLayout = view.FindViewById<LinearLayout>(Resource.Id.ProjectLayout);
            _verticalDivider = view.FindViewById<View>(Resource.Id.VerticalDivider);

            _itemRecyclerView = view.FindViewById<CustomRecyclerView>(Resource.Id.ItemListView);
            _itemLayout = view.FindViewById<LinearLayout>(Resource.Id.ItemLayout);

            // The column count follows the inflated layout: if it contains ItemLayout, each grid
            // gets one column, otherwise three.
            var span = _itemLayout != null ? SpanCountLandscape : SpanCountPortrait;
            // Holds 2 or 1 and is passed to each list's NumberOfLists. It is 2 when either column
            // container exists or ShowBoth is set, else 1; for example, ShowProject alone with no
            // containers gives 1.
            var viewVisibility = _projectLayout != null || _itemLayout != null || this.ViewModel.ShowBoth ? 2 : 1;
            if (this.ViewModel.ShowBoth || this.ViewModel.ShowProject)
            {
                var layoutManager = new GridLayoutManager(this.Activity, span);

                if (this.ViewModel.IsMultiSelected)
                {
                    // With IsMultiSelected, the grid shows SameProjectTags followed by
                    // DifferentProjectTags in one list; a single selection uses ProjectTags as it
                    // is, and the item list below follows the same pattern.
                    var projectTags = new List<TagItem>();
                    projectTags.AddRange(ViewModel.SameProjectTags);
                    projectTags.AddRange(ViewModel.DifferentProjectTags);
                    _projectAdapter = new DialogTagListItemAdapter(projectTags, this.Dismiss);
                }
                else {
                    _projectAdapter = new DialogTagListItemAdapter(this.ViewModel.ProjectTags, this.Dismiss);
                }

                _projectRecyclerView.NumberOfLists = viewVisibility;
                _projectRecyclerView.HasFixedSize = true;
                _projectRecyclerView.SetLayoutManager(layoutManager);
                _projectRecyclerView.SetAdapter(_projectAdapter);

                // Scrolls to the last tag at index ItemCount - 1; an empty list skips the scroll,
                // which would otherwise target position -1.
                if (_projectAdapter.ItemCount > 0)
                {
                    _projectRecyclerView.SmoothScrollToPosition(_projectAdapter.ItemCount - 1);
                }

                _projectAdapter.NotifyDataSetChanged();
            }
            else if (_projectLayout != null)
            {
                // With column containers, the whole project column is removed; layouts without
                // them hide the list, the description and the add button one by one.
                _projectLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                _projectRecyclerView.Visibility = ViewStates.Gone;
                _projectDescription.Visibility = ViewStates.Gone;
                _addProjectTag.Visibility = ViewStates.Gone;
            }

            if (this.ViewModel.ShowBoth || this.ViewModel.ShowItem)
            {
                var layoutManager = new GridLayoutManager(this.Activity, span);

                if (this.ViewModel.IsMultiSelected)
                {
                    var itemTags = new List<TagItem>();
                    itemTags.AddRange(ViewModel.SameItemTags);
                    itemTags.AddRange(ViewModel.DifferentItemTags);
                    _itemAdapter = new DialogTagListItemAdapter(itemTags, this.Dismiss);
                }
                else
                {
                    _itemAdapter = new DialogTagListItemAdapter(this.ViewModel.ItemTags, this.Dismiss);
                }

                _itemRecyclerView.NumberOfLists = viewVisibility;
                _itemRecyclerView.HasFixedSize = true;
                _itemRecyclerView.SetLayoutManager(layoutManager);
                _itemRecyclerView.SetAdapter(_itemAdapter);

                if (_itemAdapter.ItemCount > 0)
                {
                    _itemRecyclerView.SmoothScrollToPosition(_itemAdapter.ItemCount - 1);
                }

                _itemAdapter.NotifyDataSetChanged();
            }
            else if (_itemLayout != null)
            {
                _itemLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                _itemRecyclerView.Visibility = ViewStates.Gone;
                _itemDescription.Visibility = ViewStates.Gone;
                _addItemTag.Visibility = ViewStates.Gone;
            }

            // The null-conditional yields null when there is no ProjectLayout, so this applies
            // only with column containers; the remaining column gets WeightSum 1 and the divider
            // is hidden.
            if (_projectLayout?.Visibility == ViewStates.Gone && _itemLayout != null) {
                _itemLayout.WeightSum = 1;
                _verticalDivider.Visibility = ViewStates.Gone;
            }
            else if (_itemLayout?.Visibility == ViewStates.Gone && _projectLayout != null)
            {
                _projectLayout.WeightSum = 1;
                _verticalDivider.Visibility = ViewStates.Gone;
            }

            // The done button is found regardless of which lists are shown, because SetupBinding
            // attaches to it and to both add buttons, including any hidden above.
            _done = view.FindViewById<Button>(Resource.Id.DoneButton);
            _done.Text = this.ViewModel.DoneText;

            this.SetupBinding();
        }

        public override void OnDetach()
        {
            this.ReleaseBinding();

            base.OnDetach();
        }

        protected override void HandleBackPressed()
        {
            // Back closes the dialog without running DoneAction; the view model reference is
            // cleared first.
            this.ViewModel = null;
            this.Dismiss();
        }

        private void OnDoneClicked(object sender, EventArgs e)
        {
            // The dialog closes first, and DoneAction then runs with the view model's Tags on a
            // separate task, so the click handler returns without waiting for it.
            this.Dismiss();

            Task.Factory.StartNew(() =>
            {
                this.ViewModel.DoneAction.Invoke(this.ViewModel.Tags);
            });
        }

        private void OnAddProjectTagClicked(object sender, EventArgs e)
        {
            // Each add button runs its action before closing, so the action is called while this
            // dialog is still shown.
            this.ViewModel.AddProjectTagAction.Invoke();
            this.Dismiss();
        }

        private void OnAddItemTagClicked(object sender, EventArgs e)
        {
            this.ViewModel.AddItemTagAction.Invoke();
            this.Dismiss();
        }

        private void SetupBinding()
        {
            // Subscribed at the end of OnViewCreatedHook and removed in OnDetach through
            // ReleaseBinding, with one handler per button.
            this._done.Click += this.OnDoneClicked;
            _addProjectTag.Click += this.OnAddProjectTagClicked;
            _addItemTag.Click += this.OnAddItemTagClicked;
        }

        private void ReleaseBinding()
        {
            this._done.Click -= this.OnDoneClicked;
            _addProjectTag.Click -= this.OnAddProjectTagClicked;
            _addItemTag.Click -= this.OnAddItemTagClicked;
        }
    }
}
