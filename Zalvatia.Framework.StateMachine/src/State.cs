namespace Zalvatia.Framework.StateMachine
{
    /// <summary>
    /// A state instance is shared: one per type in each machine's pool, bound to that machine
    /// through Context.
    /// </summary>
    public abstract class State<TContext, TState>
        where TContext : StateMachine<TContext, TState>
        where TState : AbstractState<TContext, TState>
    {
        private TContext _context;

        public TContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public override string ToString()
        {
            var fullName = base.ToString();

            if (fullName.IndexOf('`') > 0)
            {
                // remove generics from class name ex: Boot`3 or Boot`2
                fullName = fullName.Substring(0, fullName.IndexOf('`'));
            }
            // Drops the namespace. Example: "A.B.Boot`3" becomes "Boot".
            return fullName.Substring(fullName.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// A "Virtual Method" invoked when entering this state.
        /// </summary>
        public virtual void Enter()
        {
        }

        /// <summary>
        /// A "Virtual Method" invoked while in this state.
        /// </summary>
        /// <param name="parameters">
        /// Parameters passed to state with <b>ChangeState()</b> call.</param>
        public virtual void Do(object[] parameters)
        {
        }

        /// <summary>
        /// A "Virtual Method" invoked when exiting this state.
        /// </summary>
        public virtual void Exit()
        {
        }

        /// <summary>
        /// A "Virtual Method" allowing state to save state for later transitions back to this state
        /// </summary>
        /// <returns>None.</returns>
        /// <remarks>
        /// State classes are reused accross instances for better Global memeory consumption.
        /// So, this <b>States</b> holds just state by data.
        /// If memeory usage is not an Issue, <b>States</b> can hold Member variables specifict to instance.
        /// In such cases, <b>SaveHistory</b> and <b>RestoreHistory()</b> in StateMachine must be used
        /// to save the changes and Restore them when returning to this state.
        /// </remarks>
        public virtual State<TContext, TState> SaveHistory()
        {
            // Null by default, so a RestoreHistory after this state does not change state.
            return null;
        }
    }
}
