/*
 * Holds an entity's handle id string and its runtime Type, both set once in the constructor and
 * read through get-only properties.
 */
using System;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.CadExport.TeighaLib
{
    public class TeighaEntityObjectInfo
    {
        public TeighaEntityObjectInfo(string entityHandleId, Type entityType)
        {
            _entityHandleId = entityHandleId;
            _entityType = entityType;
        }

        public string EntityHandleId => _entityHandleId;

        public Type EntityType => _entityType;

        private readonly string _entityHandleId;
        private readonly Type _entityType;
    }
}
