using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    ///     Command queue - FIFO ordered synchronized internal command queue.
    ///     Only one command can be processed by the task at any given time.
    /// </summary>
    internal class CommandQueue
    {
        public ECommandPriority Priority
        {
            get
            {
                return _priority;
            }
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="priority"> The priority of this queue </param>
        public CommandQueue(ECommandPriority priority)
        {
            _priority = priority;
            _commands = new List<Command>();
            _queueEvent = new ManualResetEvent(false);
        }

        /// <summary>
        ///     Add the command to a tail of a queue.
        ///     If the queue is not suspended the queue event is signalled.
        /// </summary>
        public void AddTail(Command command, bool uniqCommand)
        {
            // Every access to the list and the suspension flag takes this lock, so producers and
            // the worker thread can use the queue concurrently.
            lock (this)
            {
                // With uniqCommand set, a command is dropped without error when a command of the
                // same runtime type is already queued. The command that is currently executing is
                // not in the list and is not compared.
                if (!uniqCommand || IsUniq(command))
                {
                    _commands.Add(command);
                    // A command added while the queue is suspended is stored, but the event stays
                    // unset until Resume is called.
                    if (!_suspended)
                    {
                        _queueEvent.Set();
                    }
                }
            }
        }

        private bool IsUniq(Command command)
        {
            var curType = command.GetType();
            // Test is always safe. Basically not currently executed command can be only one. 
            // If the test would fail there would be currently executed command of the same kind (but BAD synchro somewhere)
            return _commands.All(t => t.GetType() != curType);
        }

        /// <summary>
        ///     Return the first command and remove it from a queue.
        ///     If queue gets empty the queue event is reset.
        /// </summary>
        public Command RemoveHead()
        {
            lock (this)
            {
                if (_commands.Count == 0)
                {
                    // No items. 
                    _queueEvent.Reset();
                    return null;
                }

                // The event is reset before the last command is removed, so the worker does not
                // wake up for an empty queue.
                if (_commands.Count == 1)
                {
                    // last item will be removed.
                    _queueEvent.Reset();
                }

                var command = _commands[0];
                _commands.RemoveAt(0);
                return command;
            }
        }

        public void SkipCommand(System.Type commandType)
        {
            lock (this)
            {
                bool skipped;
                // The scan restarts after each removal because RemoveAt shifts the later indices.
                // All commands of exactly this runtime type are removed; derived types are kept.
                do
                {
                    skipped = false;
                    for (var i = 0; i < _commands.Count; i++)
                    {
                        if (_commands[i].GetType() == commandType)
                        {
                            _commands.RemoveAt(i);
                            skipped = true;
                            break;
                        }
                    }
                } while (skipped == true);

                // The event is reset only when the queue becomes empty. Otherwise it keeps its
                // previous state.
                if (_commands.Count == 0)
                {
                    _queueEvent.Reset();
                }
            }
        }

        /// <summary>
        ///     Returns an internal queue Event
        /// </summary>
        public ManualResetEvent GetEvent()
        {
            return _queueEvent;
        }

        /// <summary>
        ///     Removes all elements in the queue.
        /// </summary>
        public void Flush()
        {
            lock (this)
            {
                // Flushing also ends a suspension, so a later AddTail signals the event
                // immediately.
                _suspended = false;
                _commands.Clear();
                _queueEvent.Reset();
            }
        }

        /// <summary>
        /// Resume the queue from suspended state, if not empty it signals the queue event again
        /// </summary>
        public void Resume()
        {
            lock (this)
            {
                _suspended = false;
                if (_commands.Count > 0)
                {
                    _queueEvent.Set();
                }
            }
        }

        /// <summary>
        ///     Suspends the queue.
        ///     The state of the queue is checked only if new element is added or Resume is called.
        ///     If stated is not checked each time the queue is read. The Suspend/Resume does not flush the queue.
        /// </summary>
        public void Suspend()
        {
            lock (this)
            {
                // Only the flag is set. An event that is already set stays set, so commands queued
                // before the suspension can still be read.
                _suspended = true;
            }
        }

        readonly List<Command> _commands;
        private readonly ManualResetEvent _queueEvent;
        private readonly ECommandPriority _priority;
        private bool _suspended;
    }
}
