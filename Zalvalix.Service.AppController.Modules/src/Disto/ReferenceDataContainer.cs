/*
 * Abstract base that gives derived reference data an Id. The Id starts as Guid.Empty until a
 * caller assigns one, and the setter accepts any value, including Guid.Empty again.
 */
using System;

namespace Zalvalix.Service.AppController.Modules.Disto
{
    public abstract class ReferenceDataContainer
    {
        #region Constructors

        protected ReferenceDataContainer()
        {
            _id = Guid.Empty;
        }
        #endregion

        #region Attributes  
        
        private Guid  _id;
        
        #endregion

        #region Public Properties

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        #endregion
    }
}
