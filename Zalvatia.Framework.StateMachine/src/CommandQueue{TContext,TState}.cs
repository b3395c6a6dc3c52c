/*
 * A lock-protected FIFO of commands for one priority level, paired with a ManualResetEvent that a
 * consumer can wait on through GetEvent. AddTail sets the event only while the queue is not
 * suspended. RemoveHead and SkipCommand reset it once the list is empty, so a signalled event
 * means at least one command is waiting. Suspend holds back signalling, Resume re-signals if
 * commands arrived meanwhile, and Flush discards everything and un-suspends. Every public mutator
 * locks the queue instance itself.
 */
namespace Zalvatia.Framework.StateMachine
{
    using System.Collections.Generic;
    using System.Threading;

    internal class CommandQueue<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        private readonly List<Command<TContext, TState>> _commands;
        private readonly ManualResetEvent _queueEvent;
        private bool _suspended;
        /// <summary>
        /// Only stored and exposed through Priority; nothing in this class orders commands by it.
        /// </summary>
        private readonly ECommandPriority _priority;

        public CommandQueue(ECommandPriority priority)
        {
            _priority = priority;
            _commands = new List<Command<TContext, TState>>();
            _queueEvent = new ManualResetEvent(false);
        }

        public ECommandPriority Priority => _priority;

        /// <summary>
        /// When uniqCommand is true, the command is silently dropped if one of the same runtime
        /// type is already queued. It is appended even while suspended; only the event Set is
        /// skipped.
        /// </summary>
        public void AddTail(Command<TContext, TState> command, bool uniqCommand)
        {
            lock (this)
            {
                if (uniqCommand && !IsUniq(command))
                {
                    return;
                }

                _commands.Add(command);

                if (!_suspended)
                {
                    _queueEvent.Set();
                }
            }
        }

        /// <summary>
        /// Returns null on an empty queue. The event is reset when the last command is taken. For
        /// example, with 1 queued the count check resets it, and with 2 it stays set for the
        /// remaining one.
        /// </summary>
        public Command<TContext, TState> RemoveHead()
        {
            lock (this)
            {
                if (_commands.Count == 0)
                {
                    _queueEvent.Reset();
                    return null;
                }

                if (_commands.Count == 1)
                {
                    _queueEvent.Reset();
                }

                var hasCommand = _commands[0];
                _commands.RemoveAt(0);

                return hasCommand;
            }
        }

        /// <summary>
        /// Removes every queued command whose exact runtime type equals commandType, restarting the
        /// scan after each removal. Subclasses of commandType are kept.
        /// </summary>
        public void SkipCommand(System.Type commandType)
        {
            lock (this)
            {
                var found = true;
                while (found)
                {
                    found = false;
                    for (var i = 0; i < _commands.Count; i++)
                    {
                        var command = _commands[i];
                        if (command.GetType() == commandType)
                        {
                            _commands.RemoveAt(i);
                            found = true;
                            break;
                        }
                    }
                }

                // Only resets; removing commands never sets the event, and the suspended flag is
                // not consulted.
                if (_commands.Count == 0)
                {
                    _queueEvent.Reset();
                }
            }
        }

        public ManualResetEvent GetEvent()
        {
            return _queueEvent;
        }

        /// <summary>
        /// Also clears the suspended flag, so commands added afterwards signal the event again.
        /// </summary>
        public void Flush()
        {
            lock (this)
            {
                _suspended = false;
                _commands.Clear();
                _queueEvent.Reset();
            }
        }

        public void Resume()
        {
            lock (this)
            {
                _suspended = false;
                // Re-signals only if commands are pending, covering those AddTail queued without a
                // Set while suspended.
                if (_commands.Count > 0)
                {
                    _queueEvent.Set();
                }
            }
        }

        /// <summary>
        /// Only sets the flag; an event that is already signalled stays signalled until RemoveHead,
        /// SkipCommand or Flush resets it.
        /// </summary>
        public void Suspend()
        {
            lock (this)
            {
                _suspended = true;
            }
        }

        /// <summary>
        /// Called from AddTail inside its lock. It compares exact runtime types, so a derived
        /// command is not a duplicate of its base.
        /// </summary>
        private bool IsUniq(Command<TContext, TState> command)
        {
            var curType = command.GetType();
            return _commands.TrueForAll(t => t.GetType() != curType);
        }
    }
}
