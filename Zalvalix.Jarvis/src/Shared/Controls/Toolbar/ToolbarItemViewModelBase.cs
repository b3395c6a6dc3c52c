/*
 * Base state shared by toolbar items: a Position used to sort items within a toolbar section, an
 * Action, nested sub-items, and layout and purchase flags. Only Selected raises an event, and only
 * when its value changes; the other setters store silently.
 */
using System;
using System.Collections.Generic;

using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar
{
    public class ToolbarItemViewModelBase : ViewModelBase, IToolbarItemViewModelBase
    {
        private int _position;
        private Action _action;
        private IList<IToolbarItemViewModelBase> _subItems;
        private bool _isSelectable;
        // this value indicates whether the item is currently selected
        private bool _selected;
        private bool _isFullWidth;
        private bool _enabledPurchase;

        #region Events

        public event EventHandler SelectedChanged; 

        #endregion Events

        /// <summary>
        /// ToolbarViewModelBase sorts by this value, ascending for the main location and descending
        /// otherwise; items with equal positions keep their insertion order.
        /// </summary>
        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Action Action
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Starts as an empty list from the constructor; the setter accepts any list, including
        /// null.
        /// </summary>
        public IList<IToolbarItemViewModelBase> SubItems
        {
            get { return _subItems; }
            set { _subItems = value; }
        }

        public bool IsSelectable
        {
            get
            {
                return _isSelectable;
            }
            set
            {
                _isSelectable = value;
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    NotifySelectedChanged();
                }
            }
        }

        public bool IsFullWidth
        {
            get
            {
                return _isFullWidth;
            }
            set
            {
                _isFullWidth = value;
            }
        }
        
        public bool EnabledPurchase
        {
			get
			{
				return _enabledPurchase;
			}
			set
			{
				// The change check only skips a redundant store; no event is raised either way.
				if (_enabledPurchase != value)
				{
                    _enabledPurchase = value;
                }
			}
		}

        public ToolbarItemViewModelBase()
        {
            // Each item gets its own list, so sub-items added to one item do not show up on
            // another unless a list is shared through the setter.
            _subItems = new List<IToolbarItemViewModelBase>();
        }

        private void NotifySelectedChanged()
        {
            SelectedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
