/*
 * A toolbar container that the location attribute places at the top or the bottom; that choice
 * selects both the inflated layout and the icon size. SetViewModel stores the menu action on the
 * ActiveToolbarViewModel, subscribes to its toolbar-change and blur events, and starts the first
 * rebuild. Each rebuild runs on the UI thread. It unhooks clicks from the current children, clears
 * the three section layouts, and adds one factory-made view per item that the current toolbar
 * returns for this location. Tapping an item that has sub-items opens a popup dialog, and a blur
 * overlay covers the toolbar while the model is not enabled.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar
{
	public class ToolbarView : RelativeLayout
	{
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ToolbarView));

		private ActiveToolbarViewModel _viewModel;

		private readonly EToolbarLocation _location;

		private LinearLayout _leftLayout;
		private LinearLayout _centerLayout;
		private LinearLayout _rightLayout;
		private RelativeLayout _blurLayout;

		public ToolbarView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var inflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);

			var array = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ToolbarView, 0, 0);
			try
			{
				// The attribute defaults to 0 when it is absent, and any value other than Top
				// inflates the bottom layout.
				_location = (EToolbarLocation) array.GetInt(Resource.Styleable.ToolbarView_location, 0);
				View view;
				if (_location == EToolbarLocation.Top)
				{
					view = inflater.Inflate(Resource.Layout.ToolbarLayoutTop, this);
				}
				else
				{
					view = inflater.Inflate(Resource.Layout.ToolbarLayoutBottom, this);
				}
				_blurLayout = view.FindViewById<RelativeLayout>(Resource.Id.toolbar_blur);
			}
			catch (Exception e)
			{
				// An inflation failure is logged and the view is still constructed.
				Logger.Error("Failed to inflate toolbar", e);
			}
			finally
			{
				array.Recycle();
			}
		}

		public void SetViewModel(Activity activity, ActiveToolbarViewModel viewModel, Action openMenuAction)
		{
			viewModel.OpenMenuAction = openMenuAction;
			_viewModel = viewModel;

			SetupBinding();
			UpdateToolbar();
		}

		private void UpdateToolbar()
		{
			// The activity comes from ViewHelper rather than from the SetViewModel argument;
			// SetItems and the blur update run together inside one UI-thread callback.
			var activity = ViewHelper.GetActivity();
			activity.RunOnUiThread(() =>
			{
				SetItems(activity);
				BlurToolbar();
			});
		}

		private void OnActiveToolbarChanged(object sender, EventArgs e)
		{
			UpdateToolbar();
		}

		/// <summary>
		/// Only the left section is emptied here; the next SetItems fills it again.
		/// </summary>
		public void HideMenuItems()
		{
			_leftLayout = FindViewById<LinearLayout>(Resource.Id.toolbar_first_section);
			_leftLayout.RemoveAllViews();
		}

		private void SetItems(Activity activity)
		{
			// Handlers must be removed before RemoveAllViews, because afterwards the old children
			// can no longer be reached through the layouts.
			ReleaseItemBinding();

			// The section layouts are looked up on every rebuild, since the fields stay null until
			// the first one.
			_leftLayout = FindViewById<LinearLayout>(Resource.Id.toolbar_first_section);
			_leftLayout.RemoveAllViews();

			_centerLayout = FindViewById<LinearLayout>(Resource.Id.toolbar_second_section);
			_centerLayout.RemoveAllViews();

			_rightLayout = FindViewById<LinearLayout>(Resource.Id.toolbar_third_section);
			_rightLayout.RemoveAllViews();

			// GetDimension returns pixels as a float, and AddItems truncates it, so a size of
			// 36.75 becomes 36.
			var iconSize = GetIconSize();
			AddItems(activity, _leftLayout, _viewModel.Toolbar.GetLeftItems(_location), iconSize);
			AddItems(activity, _centerLayout, _viewModel.Toolbar.GetCenterItems(_location), iconSize);
			AddItems(activity, _rightLayout, _viewModel.Toolbar.GetRightItems(_location), iconSize);
		}

		private void ReleaseItemBinding()
		{
			ReleaseItemBinding(_leftLayout);
			ReleaseItemBinding(_centerLayout);
			ReleaseItemBinding(_rightLayout);
		}

		private void ReleaseItemBinding(LinearLayout layout)
		{
			if (layout != null)
			{
				var layoutLenght = layout.ChildCount;
				for (var i = 0; i < layoutLenght; i++)
				{
					// This removes only the OnClick handler that AddItems attached to each child.
					layout.GetChildAt(i).Click -= OnClick;
				}
			}
		}

		private void AddItems(Activity activity, LinearLayout layout, IList<IToolbarItemViewModelBase> items, float iconSize)
		{
			foreach (var item in items)
			{
				var view = ToolbarItemViewFactory.CreateView(activity.LayoutInflater, layout, (int)iconSize, item, _location);
				view.Click += OnClick;
				layout.AddView(view);
			}
		}

		private void OnClick(object sender, EventArgs e)
		{
			// The sender is the factory-created view; only a view that implements IToolbarItem and
			// has a model with at least one sub-item opens the popup, and any other click does
			// nothing here.
			var item = sender as IToolbarItem<IToolbarItemViewModelBase>;
			if (item != null && item.ViewModel != null && item.ViewModel.SubItems.Any())
			{
				DisplaySubItems((View)sender, item.ViewModel.SubItems);
			}
		}

		private void DisplaySubItems(View sender, IList<IToolbarItemViewModelBase> items)
		{
			var application = (DistoApplication)Application.Context;
			// The fixed fragment tag stops a second sub-menu dialog from opening while one is
			// already visible.
			if (application != null && !application.IsDialogVisible("Fragment_show_sub_menu"))
			{
				var dialog = PopupMenuDialog.NewInstance(items, sender, _location);
				dialog.Show(application.ActiveActivity.SupportFragmentManager, "Fragment_show_sub_menu");
			}
		}

		protected override void OnDetachedFromWindow()
		{
			ReleaseBinding();

			base.OnDetachedFromWindow();
		}

		private float GetIconSize()
		{
			if (_location == EToolbarLocation.Top)
			{
				return Resources.GetDimension(Resource.Dimension.toolbarTopMenuItemIconSize);
			}

			return Resources.GetDimension(Resource.Dimension.toolbarBottomMenuItemIconSize);
		}

		private void SetupBinding()
		{
			_viewModel.ActiveToolbarChanged += OnActiveToolbarChanged;
			_viewModel.BlurChanged += OnBlurChanged;
		}

		private void ReleaseBinding()
		{
			// Item handlers are released even when no model was ever set, because
			// ReleaseItemBinding skips null layouts.
			ReleaseItemBinding();

			if (_viewModel == null)
			{
				return;
			}

			_viewModel.ActiveToolbarChanged -= OnActiveToolbarChanged;
			_viewModel.BlurChanged -= OnBlurChanged;
		}

		private void OnBlurChanged(object sender, EventArgs e)
		{
			ViewHelper.GetActivity().RunOnUiThread(BlurToolbar);
		}

		private void BlurToolbar()
		{
			// When the model is enabled the overlay is Gone and the items stay usable; otherwise
			// the overlay is made Visible over them.
			if (_viewModel.IsEnabled)
			{
				_blurLayout.Visibility = ViewStates.Gone;
			}
			else
			{
				_blurLayout.Visibility = ViewStates.Visible;
			}
		}
	}
}
