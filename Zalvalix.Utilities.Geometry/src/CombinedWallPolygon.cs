/*
 * Keeps a growing set of sketch polygons whose wall outlines are merged into one combined outline.
 * Each constructor and AddPolygon overload either takes precomputed wall vertices and snapping
 * points or derives them with WallPolygonCalculator.CalculateWallVertices, then passes the
 * vertices to a WallPolygonVertexMerger. The combined outline and its corner vertices are read
 * back from the merger. Lookups by polygon id or line id search only the recorded base polygons,
 * each of which keeps its own original wall vertices and snapping points.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry.References;

namespace Zalvalix.Utilities.Geometry
{
    public class CombinedWallPolygon
    {
        /// <summary>
        /// Keeps one polygon's inputs together so its own wall vertices and snapping points can
        /// still be looked up by polygon id after merging.
        /// </summary>
        private class SketchPolygonReference
        {
            public SketchPolygon Polygon { get; set; }
            public List<WallVertexReference> WallVertices { get; set; }
            public List<World2DPoint> WallSnappingPoints { get; set; }
        }

        /// <summary>
        /// Base polygons in the order they were recorded; the first entry is always the polygon
        /// given to the constructor.
        /// </summary>
        private List<SketchPolygonReference> _basePolygons;
        /// <summary>
        /// Owns the combined outline, whose vertex list is replaced on each successful merge.
        /// </summary>
        private WallPolygonVertexMerger _wallPolygonVertexMerger;

        /// <summary>
        /// Null when the merger could not determine the vertex direction of the first polygon,
        /// because it then stores no outline.
        /// </summary>
        public List<WallVertexReference> CombinedWallPolygonVertices => _wallPolygonVertexMerger.CombinedWallVertexPointReferences;

        /// <summary>
        /// Keeps only vertices whose type is not NoEdge; the null-conditional makes a null combined
        /// outline yield null instead of throwing.
        /// </summary>
        public List<WallVertexReference> CombinedWallPolygonEdgeVertices =>
            _wallPolygonVertexMerger.CombinedWallVertexPointReferences?.Where((point) => point.VertexType != EVertexType.NoEdge)
                .ToList();

        /// <summary>
        /// Unlike AddPolygon, the constructor records the polygon even if the merger cannot use its
        /// vertices.
        /// </summary>
        public CombinedWallPolygon(SketchPolygon polygon, List<WallVertexReference> wallVertices, List<World2DPoint> wallSnappingPoints)
        {
            _basePolygons = new List<SketchPolygonReference>()
            {
                new SketchPolygonReference()
                {
                    Polygon = polygon,
                    WallVertices = wallVertices,
                    WallSnappingPoints = wallSnappingPoints
                }
            };
            _wallPolygonVertexMerger = new WallPolygonVertexMerger(wallVertices);
        }

        public CombinedWallPolygon(SketchPolygon polygon)
        {
            WallPolygonCalculator.CalculateWallVertices(polygon, out List<WallVertexReference> wallVertices, out List<World2DPoint> wallSnappingPoints);
            _basePolygons = new List<SketchPolygonReference>()
            {
                new SketchPolygonReference()
                {
                    Polygon = polygon,
                    WallVertices = wallVertices,
                    WallSnappingPoints = wallSnappingPoints
                }
            };
            _wallPolygonVertexMerger = new WallPolygonVertexMerger(wallVertices);
        }

        /// <summary>
        /// Lines needs to be in a clockwise order and each polygon needs to have the same direction
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="wallVertices"></param>
        /// <param name="wallSnappingPoints"></param>
        public void AddPolygon(SketchPolygon polygon, List<WallVertexReference> wallVertices, List<World2DPoint> wallSnappingPoints)
        {
            // When the merger rejects the polygon (undeterminable direction or a merge that
            // revisits a vertex), it is not recorded, so the base lookups only find polygons that
            // took part in the outline.
            var isAdded = _wallPolygonVertexMerger.AddPolygon(wallVertices);

            if (isAdded)
            {
                _basePolygons.Add(new SketchPolygonReference()
                {
                    Polygon = polygon,
                    WallVertices = wallVertices,
                    WallSnappingPoints = wallSnappingPoints
                });
            }
        }

        /// <summary>
        /// Lines needs to be in a clockwise order and each polygon needs to have the same direction
        /// </summary>
        /// <param name="polygon"></param>
        public void AddPolygon(SketchPolygon polygon)
        {
            WallPolygonCalculator.CalculateWallVertices(polygon, out List<WallVertexReference> wallVertices, out List<World2DPoint> wallSnappingPoints);
            AddPolygon(polygon, wallVertices, wallSnappingPoints);
        }

        /// <summary>
        /// Compares by Id rather than by reference, so a different instance with the same Id counts
        /// as added.
        /// </summary>
        public bool IsPolygonAdded(SketchPolygon polygon)
        {
            return _basePolygons.FirstOrDefault(reference => reference.Polygon.Id.Equals(polygon.Id)) != null;
        }

        public SketchPolygon GetBasePolygonByLineId(IdType lineId)
        {
            // Returns the first recorded polygon whose PolyLines contain the line id, or null when
            // none does.
            return _basePolygons.Find((reference) => IsLineIdPartOfPolygon(reference.Polygon, lineId))?.Polygon;
        }

        public List<SketchPolygon> GetAllBasePolygons()
        {
            return _basePolygons.Select((reference) => reference.Polygon).ToList();
        }

        public List<WallVertexReference> GetBaseWallVerticesByPolygonId(IdType polygonId)
        {
            // Returns null when no recorded polygon has this id; the list is the one passed in or
            // computed when the polygon was added.
            return _basePolygons.Find(reference => reference.Polygon.Id.Equals(polygonId))?.WallVertices;
        }

        public List<World2DPoint> GetBaseWallSnappingPointsByPolygonId(IdType polygonId)
        {
            return _basePolygons.Find(reference => reference.Polygon.Id.Equals(polygonId))?.WallSnappingPoints;
        }

        private bool IsLineIdPartOfPolygon(SketchPolygon polygon, IdType lineId)
        {
            return polygon.PolyLines.FirstOrDefault((line) => line.Id.Equals(lineId)) != null;
        }
    }
}
