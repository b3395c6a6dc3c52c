/*
 * Activation arguments carrying a query id and a user message id, both fixed at construction and
 * read-only afterwards.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class QueryActivationArgs : ActivationArgs
    {
        private readonly Guid _queryId;
        private readonly string _userMessageId;
        
        public Guid QueryId
        {
            get
            {
                return _queryId;
            }
        }

        public string UserMessageId
        {
            get
            {
                return _userMessageId;
            }
        }

        public QueryActivationArgs(Guid queryId, string userMessageId)
        {
            _queryId = queryId;
            _userMessageId = userMessageId;
        }
    }
}
