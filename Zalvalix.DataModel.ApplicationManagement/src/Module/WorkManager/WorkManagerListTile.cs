/*
 * Wraps a WorkManagerListItem for display, pairing it with an item callback and an optional
 * callback for entering selection mode. Selection state is not stored here: IsSelected reads and
 * writes the item's own flag, and each constructor clears it, so creating a tile deselects the
 * item. Selection mode is per tile and announced through SelectionModeChanged, while equality
 * follows the item's Id.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.WorkManager
{
    public class WorkManagerListTile
    {
        private Action<WorkManagerListItem> _action;
        private readonly Action _activateSelectionModeAction;
        private readonly WorkManagerListItem _item;
        private bool _isSelectionMode;
        private bool _isSingleSelectionMode;

        /// <summary>
        /// Leaves ActivateSelectionModeAction null; only the three-argument constructor sets it.
        /// </summary>
        public WorkManagerListTile(Action<WorkManagerListItem> action, WorkManagerListItem item)
        {
            _action = action;
            _item = item;
            _isSelectionMode = false;
            item.IsSelected = false;
        }
        public WorkManagerListTile(Action<WorkManagerListItem> action, Action activateSelectionModeAction, WorkManagerListItem item)
        {
            _action = action;
            _activateSelectionModeAction = activateSelectionModeAction;
            _item = item;
            _isSelectionMode = false;
            item.IsSelected = false;
        }
        public event EventHandler SelectionModeChanged;

        private void NotifySelectionModeChanged()
        {
            SelectionModeChanged?.Invoke(this, EventArgs.Empty);
        }

        public string Name
        {
            get { return Item.Name; }
        }
        public Common.DistoFileModel.IdType Id
        {
            get { return Item.Id; }
        }

        /// <summary>
        /// Replaceable after construction, whereas the selection-mode callback is fixed.
        /// </summary>
        public System.Action<WorkManagerListItem> Action
        {
            get { return _action; }
            set { _action = value; }
        }
        public Action ActivateSelectionModeAction
        {
            get { return _activateSelectionModeAction; }
        }
        public WorkManagerListItem Item
        {
            get { return _item; }
        }
        public bool IsSelected
        {
            get { return Item.IsSelected; }
            set { Item.IsSelected = value; }
        }
        public bool IsSelectionMode
        {
            get { return _isSelectionMode; }
            // Raises SelectionModeChanged on every assignment, even when the value is unchanged.
            set
            {
                _isSelectionMode = value;
                NotifySelectionModeChanged();
            }
        }

        /// <summary>
        /// Plain flag with no event, unlike IsSelectionMode.
        /// </summary>
        public bool IsSingleSelectionMode
        {
            get { return _isSingleSelectionMode; }
            set { _isSingleSelectionMode = value; }
        }

        /// <summary>
        /// Same rule as WorkManagerListItem.Equals, applied to the wrapped item's Id; tiles whose
        /// Ids are both null are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as WorkManagerListTile;
            if (item == null)
            {
                return false;
            }

            if (item.Id == null)
            {
                return Id == null;
            }

            return Id == null ? item.Id == null : Id.Equals(item.Id);
        }
        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }
    }
}
