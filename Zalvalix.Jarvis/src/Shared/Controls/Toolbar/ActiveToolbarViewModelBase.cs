/*
 * Holds the toolbar view model that is currently shown and forwards item queries to it.
 * SetViewModel and Update raise ActiveToolbarChanged, and enabling or disabling raises
 * BlurChanged. SetViewModel points the toolbar's CloseMenuAction at OpenMenu, so the menu button
 * built in the toolbar's left items ends up invoking OpenMenuAction.
 */
using System;
using System.Collections.Generic;

using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	public abstract class ActiveToolbarViewModelBase<T, TVMB, TIVM, IVM, TVM> :
		IActiveToolbarViewModelBase
		where T : class, IToolbarItemViewModelBase
		where TVMB : ToolbarViewModelBase<T, TIVM, IVM, TVM>
		where TIVM : ToolbarImageTextItemViewModelBase<IVM, TVM>
		where IVM : ImageViewViewModelBase
		where TVM : LocalizedTextViewViewModelBase
	{
		#region Fields

		protected TVMB _activeToolbarViewModel;

		#endregion Fields

		#region Props

		public abstract TVMB Toolbar { get; }

		#endregion Props

		#region Events

		public event EventHandler ActiveToolbarChanged; 
		public event EventHandler BlurChanged; 

		#endregion Events

		/// <summary>
		/// The toolbar starts enabled until DisableToolbar is called.
		/// </summary>
		protected ActiveToolbarViewModelBase()
		{
			IsEnabled = true;
		}

		public Action OpenMenuAction { get; set; }

		public bool IsEnabled { get; private set; }

		public void SetViewModel(TVMB viewModel)
		{
			_activeToolbarViewModel = viewModel;
			_activeToolbarViewModel.CloseMenuAction = OpenMenu;

			NotifyActiveToolbarChanged();
		}

		public void Update()
		{
			NotifyActiveToolbarChanged();
		}

		private void OpenMenu()
		{
			OpenMenuAction?.Invoke();
		}

		/// <summary>
		/// IsEnabled is set before the event so handlers read the new value; the event fires even
		/// when the value did not change.
		/// </summary>
		public void DisableToolbar()
		{
			IsEnabled = false;

			NotifyBlurChanged();
		}

		public void EnableToolbar()
		{
			IsEnabled = true;

			NotifyBlurChanged();
		}

		/// <summary>
		/// Before SetViewModel has run, these item getters return null instead of a list.
		/// </summary>
		public IList<IToolbarItemViewModelBase> GetLeftItems(EToolbarLocation location)
		{
			return (IList<IToolbarItemViewModelBase>)_activeToolbarViewModel?.GetLeftItems(location);
		}

		public IList<IToolbarItemViewModelBase> GetCenterItems(EToolbarLocation location)
		{
			return (IList<IToolbarItemViewModelBase>)_activeToolbarViewModel?.GetCenterItems(location);
		}

		public IList<IToolbarItemViewModelBase> GetRightItems(EToolbarLocation location)
		{
			return (IList<IToolbarItemViewModelBase>)_activeToolbarViewModel?.GetRightItems(location);
		}

		private void NotifyActiveToolbarChanged()
		{
			ActiveToolbarChanged?.Invoke(this, EventArgs.Empty);
		}

		private void NotifyBlurChanged()
		{
			BlurChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
