/*
 * Holds one label's outline polygon, its axis-aligned bounding box and the scene line the label
 * refers to, and tests such polygons for overlap. Create derives the bounding box from the
 * vertices. After UpdateVertices changes them, EvaluateBoundingBox must be called before the box
 * matches again. IsPolygonsIntersecting runs a separating-axis test over the edges of both
 * polygons, and AddCollidingPolygon records overlapping labels. Identity in Equals, GetHashCode,
 * duplicate checks and list removal rests on LabelName alone, so two containers with the same name
 * count as the same label.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection;

namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public class LabelPolygonContainer
    {
        #region Public Properties

        public string LabelName { get; }
        public List<Point2D> Vertices { get; private set; }
        public BoundingBox BoundingBox { get; private set; }
        /// <summary>
        /// Starts empty and holds at most one entry per LabelName, because AddCollidingPolygon
        /// checks names before adding.
        /// </summary>
        public List<LabelPolygonContainer> CollidingPolygons { get; }
        public Point2D ReferencedSceneLineStartPoint { get; set; }
        public Point2D ReferencedSceneLineEndPoint { get; set; }
        public double PointedAngle { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until CreateTextObject or a caller
        /// assigns it.
        /// </summary>
        public Apitron.PDF.Kit.FixedLayout.Content.TextObject TextLineObject { get; set; }
        public bool IsFlipped { get; set; }
        public bool IsAreaLabel { get; set; }
        #endregion Public Properties

        #region Constructors

        private LabelPolygonContainer(List<Point2D> vertices, BoundingBox boundingBox,
                                      string labelName, Point2D referencedSceneLineStartPoint,
                                      Point2D referencedSceneLineEndPoint, double pointedAngle,
                                      bool isAreaLabel)
        {
            LabelName = labelName;
            // The caller's list is stored rather than copied, so UpdateVertices later rewrites
            // that same list instance.
            Vertices = vertices;
            BoundingBox = boundingBox;
            CollidingPolygons = new List<LabelPolygonContainer>();
            ReferencedSceneLineStartPoint = referencedSceneLineStartPoint;
            ReferencedSceneLineEndPoint = referencedSceneLineEndPoint;
            PointedAngle = pointedAngle;
            IsAreaLabel = isAreaLabel;
        }

        #endregion Constructors

        #region Public Methods

        public override string ToString()
        {
            return $"LabelName: {LabelName}, CollidingPolygons: {string.Join(", ", CollidingPolygons.Select(p => p.LabelName))}";
        }

        public static LabelPolygonContainer Create(List<Point2D> vertices,
                                                   string labelName, Point2D startPoint, Point2D endPoint,
                                                   double pointedAngle, bool isAreaLabel)
        {
            // FindMinMax yields minX, minY, maxX, maxY, but the BoundingBox constructor takes
            // minX, maxX, minY, maxY; keep this argument order when editing.
            BoundingBox.FindMinMax(vertices, out var minX, out var minY, out var maxX, out var maxY);

            var boundingBox = new BoundingBox(minX, maxX, minY, maxY);
            return new LabelPolygonContainer(vertices, boundingBox,
                labelName, startPoint, endPoint, pointedAngle, isAreaLabel);
        }

        public void CreateTextObject(ITextMeter textMeter, ExportConfig exportConfig)
        {
            // The text is aligned to the referenced scene line from its start point to its end
            // point, not to the polygon's vertices.
            TextLineObject =
                PdfDrawingHelper.GetAlignedTextObject(ReferencedSceneLineStartPoint, ReferencedSceneLineEndPoint,
                    LabelName, EPolygonDirection.Clockwise, 5.0, textMeter, exportConfig);
        }

        public void AddCollidingPolygon(LabelPolygonContainer labelPolygonContainer)
        {
            // Duplicates are judged by LabelName, so a second container with an existing name is
            // ignored even if it is a different instance.
            if (CollidingPolygons
                .All(p => p.LabelName != labelPolygonContainer.LabelName))
            {
                CollidingPolygons.Add(labelPolygonContainer);
            }
        }

        public void RemoveFromCollidingPolygon(LabelPolygonContainer labelPolygonContainer)
        {
            // List.Remove compares with Equals, so this removes the first entry with the same
            // LabelName, whichever instance it is.
            CollidingPolygons.Remove(labelPolygonContainer);
        }

        public void UpdateVertices(List<Point2D> vertices)
        {
            // Refills the existing list in place; BoundingBox is not recomputed here and stays
            // stale until EvaluateBoundingBox runs.
            Vertices.Clear();
            Vertices.AddRange(vertices);
        }

        /// <summary>
        /// Returns a new array in which only Y is shifted by displacement, e.g. (2, 3) with
        /// displacement 5 gives (2, 8); the input array is left unchanged.
        /// </summary>
        public Point2D[] FlipHorizontally(Point2D[] original, double displacement)
        {
            var result = new Point2D[original.Length];

            for (var j = 0; j < original.Length; j ++)
            {
                result[j] = new Point2D(original[j].X, original[j].Y + displacement);
            }

            return result;
        }

        /// <summary>
        /// Shifts X instead of Y: (2, 3) with displacement 5 gives (7, 3), again written into a new
        /// array.
        /// </summary>
        public Point2D[] FlipVertically(Point2D[] original, double displacement)
        {
            var result = new Point2D[original.Length];

            for (var j = 0; j < original.Length; j ++)
            {
                result[j] = new Point2D(original[j].X + displacement, original[j].Y);
            }

            return result;
        }

        public void EvaluateBoundingBox()
        {
            BoundingBox.FindMinMax(Vertices, out var minX, out var minY, out var maxX, out var maxY);
            BoundingBox = new BoundingBox(minX, maxX, minY, maxY);
        }

        /// <summary>
        /// For every edge of either polygon, both vertex sets are projected onto that edge's
        /// normal. A gap between the two projection ranges proves the polygons apart. Ranges that
        /// only touch, with maxA equal to minB, still count as intersecting.
        /// </summary>
        public bool IsPolygonsIntersecting(LabelPolygonContainer b)
        {
            foreach (var polygon in new[] { this, b })
            {
                for (var i1 = 0; i1 < polygon.Vertices.Count; i1 ++)
                {
                    // The index wraps to 0, so the closing edge from the last vertex back to the
                    // first is tested as well.
                    var i2 = (i1 + 1) % polygon.Vertices.Count;
                    var p1 = polygon.Vertices[i1];
                    var p2 = polygon.Vertices[i2];

                    // This is perpendicular to the edge p1 to p2 but not normalized, which is
                    // enough because only the order of projected values is compared. For the edge
                    // (0,0) to (2,0) the normal is (0,-2).
                    var normal = new Point2D(p2.Y - p1.Y, p1.X - p2.X);

                    double? minA = null, maxA = null;

                    foreach (var p in Vertices)
                    {
                        var projected = normal.X * p.X + normal.Y * p.Y;

                        if (minA == null || projected < minA)
                        {
                            minA = projected;
                        }

                        if (maxA == null || projected > maxA)
                        {
                            maxA = projected;
                        }
                    }

                    double? minB = null, maxB = null;

                    foreach (var p in b.Vertices)
                    {
                        var projected = normal.X * p.X + normal.Y * p.Y;

                        if (minB == null || projected < minB)
                        {
                            minB = projected;
                        }

                        if (maxB == null || projected > maxB)
                        {
                            maxB = projected;
                        }
                    }

                    // If either vertex list is empty, its bounds stay null. The lifted comparisons
                    // then yield false, so that axis cannot separate the polygons.
                    if (maxA < minB || maxB < minA)
                    {
                        return false;
                    }
                }
            }

            // No edge normal of either polygon separated the two projection ranges.
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (this is null)
            {
                return false;
            }

            if (obj is null)
            {
                return false;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            // Only LabelName decides equality, which matches the hash computed in GetHashCode.
            return LabelName == ((LabelPolygonContainer) obj).LabelName;
        }

        public override int GetHashCode()
        {
            // A null name hashes to 0, and two null names compare equal in Equals, so both methods
            // stay consistent.
            if (LabelName is null)
            {
                return 0;
            }

            return LabelName.GetHashCode();
        }

        #endregion Public Methods
    }

}
