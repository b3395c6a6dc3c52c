/*
 * Holds the polygon builder's saved fields and creates a new SketchPolygonBuilder from them,
 * instantiating the coordinate converter and the snapping from stored assembly-qualified type
 * names.
 */
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchPolygonBuilderMemento : SketchBuilderMemento
    {
        public int PolygonIndex { get; set; }

        public bool IsInAreaMode { get; set; }

        public List<World2DPoint> StoredPoints { get; set; }

        public int State { get; set; }

        public string CoordinateConverterType { get; set; }

        public string SnappingType { get; set; }

        public string SerializedSnappingState { get; set; }

        public override DrawingSketchBuilder RestoreBuilder()
        {
            Type coordinateConverterType = Type.GetType(CoordinateConverterType);
            // The converter type must have a public parameterless constructor; an unresolved name
            // gives a null type, and Activator.CreateInstance then throws.
            ICoordinateConverter coordinateConverter = (ICoordinateConverter)Activator.CreateInstance(coordinateConverterType);

            Type snappingType = Type.GetType(SnappingType);
            // The snapping type must have a constructor that takes the serialized state string.
            ISnapping snapping = (ISnapping)Activator.CreateInstance(snappingType, SerializedSnappingState);

            return new SketchPolygonBuilder(PolygonIndex, snapping,
                coordinateConverter, IsInAreaMode, StoredPoints, State);
        }
    }
}
