/*
 * Defines database exceptions: an abstract base keeping a message and inner exception, and four
 * subclasses for connection, query, no-query and transaction failures that pass both to it.
 */
using System;

namespace Zalvatia.Framework.Persistence.Database {
    /// <summary>
    /// Abstract with a protected constructor, it exists only through a subclass, so catching it
    /// covers all four.
    /// </summary>
    public abstract class DbException : Exception {
        protected DbException(string message, Exception inner) : base(message, inner) { }
    }

    public class DbConnectionException : DbException {
        public DbConnectionException(string message, Exception inner) : base(message, inner) { }
    }

    public class DbQueryException : DbException {
        public DbQueryException(string message, Exception inner) : base(message, inner) { }
    }

    public class DbNoQueryException : DbException {
        public DbNoQueryException(string message, Exception inner) : base(message, inner) { }
    }

    public class DbTransactionException : DbException {
        public DbTransactionException(string message, Exception inner) : base(message, inner) { }
    }
}
