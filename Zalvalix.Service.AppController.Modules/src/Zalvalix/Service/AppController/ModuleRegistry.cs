using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController
{
    /// <summary>
    /// Registry that connects all the modules to the shared data context
    /// </summary>
    public class ModuleRegistry : IModuleAccessor
    {
        /// <summary>
        /// Dictionary of key-value pairs to store all the modules and their types
        /// </summary>
        private readonly Dictionary<Type, ModuleModel> _modules;

        /// <summary>
        /// Constructor that initializes the dictionary. This registry should be shared between all the modules.
        /// </summary>

        public ModuleRegistry(DataContext dataContext)
        {
            // Each model added later gets this shared context attached to it.
            _dataContext = dataContext;
            _modules = new Dictionary<Type, ModuleModel>();
        }

        public void AddModule(Type type, ModuleModel model)
        {
            model.DataContext = _dataContext;
            // Dictionary.Add throws if the type is already registered, so each type can be added
            // only once.
            _modules.Add(type, model);
        }

        public TModuleModel Get<TModuleModel>() where TModuleModel : ModuleModel
        {
            // This throws KeyNotFoundException if the type is missing, and InvalidCastException if
            // the model stored under it is not a TModuleModel.
            return (TModuleModel) _modules[typeof(TModuleModel)];
        }

        public ModuleModel Get(Type type)
        {
            return _modules[type];
        }

        public IList<ModuleModel> GetAll()
        {
            // A copy is returned, so callers cannot change the registry through the list.
            return new List<ModuleModel>(_modules.Values);
        }

        private readonly DataContext _dataContext;
    }
}
