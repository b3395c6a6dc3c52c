using System;
using System.Linq;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    /// <summary>
    /// The serializer is hard code to xml serialization and needs the objects to implement parameterless constructor.
    /// </summary>
    public class MementoHistory<TMemento>
    {
        /// <summary>
        /// When the history is full, the oldest snapshot is dropped to make room. For example, the
        /// 51st store removes entry 0 and keeps the count at 50.
        /// </summary>
        public const int MaxHistoryCount = 50;

        private readonly StackList<string> _stack;
        private readonly ISerializer _serializer;

        public MementoHistory()
        {
            _serializer = new MementoSerializer();
            _stack = new StackList<string>();
        }

        /// <summary>
        /// Returns true if a new state was stored.
        /// </summary>
        public bool StoreMemento(TMemento memento)
        {
            bool result = false;

            string mementoAsString = _serializer.Serialize<TMemento>(memento);

            // Do not store two identical mementos after each other.
            if (_stack.Count == 0 || _stack.Entries.Last() != mementoAsString)
            {
                // An empty serialization is never stored, and the method then returns false.
                if (string.IsNullOrEmpty(mementoAsString) == false)
                {
                    if (_stack.Count >= MaxHistoryCount)
                    {
                        _stack.RemoveLast();
                    }

                    _stack.Push(mementoAsString);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes and returns the newest snapshot, and throws when the history is empty.
        /// </summary>
        public TMemento UndoMemento()
        {
            if (_stack.Count == 0)
            {
                throw new InvalidOperationException("No memento set");
            }

            return _serializer.Deserialize<TMemento>(_stack.Pop());
        }

        /// <summary>
        /// Returns the current state without modifying history.
        /// </summary>
        public TMemento GetActiveMemento()
        {
            if (_stack.Count == 0)
            {
                throw new InvalidOperationException("No memento set");
            }

            // Deserializes a fresh copy each time, so changes to the returned object do not affect
            // the stored snapshot.
            return _serializer.Deserialize<TMemento>(_stack.Entries.Last());
        }

        public int GetHistoryCount()
        {
            return _stack.Count;
        }

        public void ClearHistory()
        {
            _stack.Clear();
        }
    }
}
