/*
 * Pairs a module type with a page type to name a navigation target.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class ModulePage
    {
        private Type _page;
        private Type _module;

        /// <summary>
        /// One shared, non-readonly instance with both types null; changing its properties changes
        /// it for every holder.
        /// </summary>
        public static ModulePage Default = new ModulePage(null, null);

        public ModulePage(Type module, Type page)
        {
            _module = module;
            _page = page;
        }

        public Type Page
        {
            get { return _page; }
            set { _page = value; }
        }

        public Type Module
        {
            get { return _module; }
            set { _module = value; }
        }
    }
}
