/*
 * Minimal stack over a list, with the top at the end. MementoHistory uses it to hold serialized
 * states.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class StackList<TObject>
    {
        private readonly IList<TObject> _stack;

        public StackList()
        {
            _stack = new List<TObject>();
        }

        public int Count
        {
            get
            {
                return _stack.Count;
            }
        }

        /// <summary>
        /// Returns the live list, so changes made through it change the stack.
        /// </summary>
        public IList<TObject> Entries
        {
            get { return _stack; }
        }

        public void Push(TObject entry)
        {
            _stack.Add(entry);
        }

        public TObject Pop()
        {
            // An empty stack makes Last throw InvalidOperationException.
            TObject entry = _stack.Last();

            // Removing by index takes the top entry, even if an equal value appears earlier.
            _stack.RemoveAt(_stack.Count - 1);

            return entry;
        }

        public void Clear()
        {
            _stack.Clear();
        }

        /// <summary>
        /// Removes the first equal value, wherever it sits.
        /// </summary>
        public void RemoveExisting(TObject entry)
        {
            _stack.Remove(entry);
        }

        /// <summary>
        /// Removes the bottom entry at index 0, the oldest one, which is how MementoHistory drops
        /// its oldest state at the size limit. Does nothing when the stack is empty.
        /// </summary>
        public void RemoveLast()
        {
            if(_stack.Count>0)
            {
                _stack.RemoveAt(0);
            }
        }
    }
}
