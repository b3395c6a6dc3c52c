/*
 * Keeps the back-navigation history as a list whose last entry is the top. Push, Pop and Clear are
 * guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class NavigationStack
    {
        
        private readonly IList<NavigationStackEntry> _stack;
        private object thisLock = new Object();
        
        public NavigationStack()
        {
            _stack = new List<NavigationStackEntry>();
        }

        public IList<NavigationStackEntry> Entries
        {
            // Returns the live list, read outside the lock.
            get { return _stack; }
        }

        public void Push(ModuleModel module, PageModel page)
        {
            Push(new NavigationStackEntry(module, page));
        }

        public void Push(NavigationStackEntry entry)
        {
            lock(thisLock)
            {
                // Removes the first entry with the same module, compared by reference. A module
                // pushed again therefore moves to the top instead of appearing twice, as long as
                // entries are added only through Push.
                RemoveExisting(entry);

                _stack.Add(entry);
            }
        }

        public NavigationStackEntry Pop()
        {
            lock(thisLock)
            {
                // Pop never removes the bottom entry. Example: with [A, B], Pop removes B and
                // returns A; popping again keeps A and returns A. An empty stack makes Last throw
                // InvalidOperationException.
                if (_stack.Count > 1)
                {
                    _stack.RemoveAt(_stack.Count - 1);
                }

                return _stack.Last();
            }
        }

        public void Clear()
        {
            lock(thisLock)
            {
                _stack.Clear();
            }
        }

        private void RemoveExisting(NavigationStackEntry entry)
        {
            NavigationStackEntry item = _stack.FirstOrDefault(e => e.Module == entry.Module);
            if (item != null)
            {
                _stack.Remove(item);
            }
        }

    }
}
