/*
 * Keeps a toolbar's items in three sections and hands out sorted copies for display. Adding skips
 * an item already in the section and removing skips one that is absent, so repeated calls change
 * nothing. While ShowMenuButton is true, the left items also get a menu button from the subclass.
 * That button's action goes through CloseMenu to whatever CloseMenuAction is set to.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
	public abstract class ToolbarViewModelBase<T, V, IVM, TVM> 
        where T : class, IToolbarItemViewModelBase
        where V : ToolbarImageTextItemViewModelBase<IVM, TVM>
        where IVM : ImageViewViewModelBase
        where TVM : LocalizedTextViewViewModelBase
	{
		#region Fields

		private readonly IList<T> _leftItemViewModels;
		private readonly IList<T> _centerItemViewModels;
		private readonly IList<T> _rightItemViewModels;

		#endregion Fields

		public Action CloseMenuAction { get; set; }

		public bool ShowMenuButton
		{
			get { return _showMenuButton; }
			set { _showMenuButton = value; }
		}
		private bool _showMenuButton = true;

		protected abstract V GetMenuButtonItem();

		public ToolbarViewModelBase()
		{
			_leftItemViewModels = new List<T>();
			_centerItemViewModels = new List<T>();
			_rightItemViewModels = new List<T>();
		}

		public void AddLeftItem(T item)
		{
			if (!_leftItemViewModels.Contains(item))
			{
				_leftItemViewModels.Add(item);
			}
		}

		public void AddCenterItem(T item)
		{
			if (!_centerItemViewModels.Contains(item))
			{
				_centerItemViewModels.Add(item);
			}
		}

		public void AddRightItem(T item)
		{
			if (!_rightItemViewModels.Contains(item))
			{
				_rightItemViewModels.Add(item);
			}
		}

		public void RemoveLeftItem(T item)
		{
			if (_leftItemViewModels.Contains(item))
			{
				_leftItemViewModels.Remove(item);
			}
		}

		public void RemoveCenterItem(T item)
		{
			if (_centerItemViewModels.Contains(item))
			{
				_centerItemViewModels.Remove(item);
			}
		}

		public void RemoveRightItem(T item)
		{
			if (_rightItemViewModels.Contains(item))
			{
				_rightItemViewModels.Remove(item);
			}
		}

		public void ClearCenterItems()
		{
			_centerItemViewModels.Clear();
		}

		/// <summary>
		/// Copying leaves the stored list unchanged. The menu button is built anew on each call,
		/// appended only to this result and placed after the stored items before sorting.
		/// </summary>
		public IList<T> GetLeftItems(EToolbarLocation location)
		{
			var itemList = new List<T>(_leftItemViewModels);
			if (_showMenuButton)
			{
				var menu = GetMenuButtonItem();
				menu.Action = CloseMenu;
				itemList.Add(menu as T);
			}

			return OrderItems(itemList, location);
		}

		public IList<T> GetCenterItems(EToolbarLocation location)
		{
			return OrderItems(_centerItemViewModels, location);
		}

		public IList<T> GetRightItems(EToolbarLocation location)
		{
			return OrderItems(_rightItemViewModels, location);
		}

		/// <summary>
		/// Both branches return a new list. Example: positions 3, 1, 2 come back as 1, 2, 3 for
		/// Main and as 3, 2, 1 for any other location. OrderBy and OrderByDescending are stable, so
		/// items with equal positions keep their list order.
		/// </summary>
		private IList<T> OrderItems(IList<T> items, EToolbarLocation location)
		{
            if(location == EToolbarLocation.Main)
            {
                return items.OrderBy(p => p.Position).ToList();
            } else
            {
                return items.OrderByDescending(p => p.Position).ToList();
            }
		}

		protected void CloseMenu()
		{
			CloseMenuAction?.Invoke();
		}
	}
}
