/*
 * Turns a 2D sketch into a 3D wireframe made of lines. Generate chooses the path by sketch type:
 * some types copy their polygons, and one type also its points, unchanged, while the rest go
 * through AddSolids, which adds excavation polygons and extrudes each floor outline into floor,
 * opening, corner and roof lines. Every polygon enters the model through AddPolygon's deep copy,
 * so the result shares no line or point with the input and each line owns its points, letting
 * Center shift points in place without moving any twice. Errors while building or centering are
 * logged, and the partial model is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.SketchAndDoc
{
    public class Sketch3DFactory
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Sketch3DFactory));

        private const double MinRoomHeight = 0.001;

        /// <summary>
        /// Secure points are cloned after the model is built and outside Generate's try block, so a
        /// failure here reaches the caller instead of being logged.
        /// </summary>
        public static Sketch3D GenerateWithSecurePoints(Sketch sketch)
        {
            var sketch3D = Generate(sketch);
            AddSecurePoints(sketch3D, sketch.SecurePoints);
            return sketch3D;
        }

        public static Sketch3D Generate(Sketch sketch)
        {
            // Created before the try, so a failure part-way still returns the sketch type and
            // whatever polygons were added before it.
            var sketch3D = new Sketch3D(sketch.SketchType);

            try
            {
                switch (sketch.SketchType)
                {
                    // Placeholder sketches keep their polygons as drawn, without extrusion; room
                    // height adds no lines, and the copy does not carry wall openings over.
                    case SketchType.PlaceHolderTool:
                        AddPolygons(sketch3D, sketch.Polygons);
                        break;

                    case SketchType.OneFloorRoomsTool:
                        // Outlines are flattened to Z = 0 before extrusion, so every room of this
                        // type starts on one floor level; the flattening keeps their wall
                        // openings.
                        AddSolids(sketch3D, ToFloor(sketch.Polygons), sketch.GetCoordinateConverter());
                        break;
                    case SketchType.MultiFloorRoomsTool:
                        // Polygons and points are copied with their own Z values and are not
                        // extruded.
                        AddPolygons(sketch3D, sketch.Polygons);
                        AddPoints(sketch3D, sketch.Points);
                        break;

                    case SketchType.NewRoomTool:
                        AddSolids(sketch3D, sketch.Polygons, sketch.GetCoordinateConverter());
                        break;

                    case SketchType.ExcavationTool:
                        // Only this path passes an excavation, whose polygons are added ahead of
                        // the room solids.
                        AddSolids(sketch3D, sketch.Polygons, sketch.GetCoordinateConverter(), sketch.Excavation);
                        break;

                    default:
                        AddSolids(sketch3D, sketch.Polygons, sketch.GetCoordinateConverter());
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to create 3D model!", ex);
            }

            return sketch3D;
        }

        private static void AddSecurePoints(Sketch3D Sketch3D, List<SketchPoint> securePoints)
        {
            foreach (var item in securePoints)
            {
                Sketch3D.SecurePoints.Add(Clone(item));
            }
        }

        /// <summary>
        /// Rebuilds closed floor outlines from the sketch's combined wall polygons and extrudes
        /// them. Each outline joins vertex i to vertex i + 1 modulo the vertex count, so the last
        /// vertex links back to the first. Its points lie at Z = 0, and it takes the room height of
        /// the first base polygon of its combined wall polygon.
        /// </summary>
        private static void AddWalls(Sketch3D sketch3D, Sketch sketch, ICoordinateConverter coordinateConverter)
        {
            IList<SketchPolygon> floorPolygons = new List<SketchPolygon>();

            var wallPolygonContainer = new CombinedWallPolygonContainer(sketch.Polygons);
            foreach (var combinedWallPolygon in wallPolygonContainer.CombinedWallPolygons)
            {
                // A combined wall outline with two vertices or fewer, or none when its winding is
                // unknown, cannot enclose a floor and is skipped.
                if ((combinedWallPolygon.CombinedWallPolygonEdgeVertices?.Count ?? 0) <= 2) continue;
                var newWallPolygon = new SketchPolygon();
                var i = 0;
                var refWallPolygon = combinedWallPolygon.GetAllBasePolygons()[0];
                while (i < combinedWallPolygon.CombinedWallPolygonEdgeVertices.Count)
                {
                    newWallPolygon.PolyLines.Add(new SketchLine(
                        ToSketchPoint(combinedWallPolygon.CombinedWallPolygonEdgeVertices[i]),
                        ToSketchPoint(combinedWallPolygon.CombinedWallPolygonEdgeVertices[(i + 1) % combinedWallPolygon.CombinedWallPolygonEdgeVertices.Count])));
                    newWallPolygon.RoomHeight = refWallPolygon.RoomHeight;
                    i++;
                }
                floorPolygons.Add(newWallPolygon);
            }

            AddSolids(sketch3D, floorPolygons, coordinateConverter);
        }

        private static SketchPoint ToSketchPoint(Utilities.Geometry.References.WallVertexReference wallVertex)
        {
            // The wall vertex is placed on the Z = 0 plane.
            return new SketchPoint(wallVertex.X, wallVertex.Y, 0);
        }

        public static Sketch3D GenerateAndCenter(Sketch sketch)
        {
            var sketch3D = Generate(sketch);

            // Centering runs on the already built model; if it throws, the points moved before the
            // failure stay moved.
            try
            {
                Center(sketch3D);
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to center 3D model!", ex);
            }

            return sketch3D;
        }

        private static void AddPolygons(Sketch3D sketch3D, IList<SketchPolygon> polygons)
        {
            foreach (var polygon in polygons)
            {
                AddPolygon(sketch3D, polygon);
            }
        }

        private static void AddPolygon(Sketch3D sketch3D, SketchPolygon polygon)
        {
            // The deep copy keeps the model from sharing line or point objects with its source;
            // wall openings are not copied.
            sketch3D.Polygons.Add(Clone(polygon));
        }

        private static void AddPoints(Sketch3D sketch3D, IEnumerable<SketchPoint> points)
        {
            foreach (var point in points)
            {
                sketch3D.Points.Add(Clone(point));
            }
        }

        private static void AddSolids(Sketch3D sketch3D, IList<SketchPolygon> polygons, ICoordinateConverter coordinateConverter, SketchExcavation excavation = null)
        {
            // Excavation polygons go in first and are copied without extrusion; with no excavation
            // this adds nothing.
            AddPolygons(sketch3D, BuildExcavationSolid(excavation));

            foreach (var floorPolygon in polygons)
            {
                // Each floor outline becomes one polygon that holds its floor, opening, corner and
                // roof lines.
                AddPolygon(sketch3D, BuildSolid(floorPolygon, coordinateConverter));
            }
        }

        private static IList<SketchPolygon> BuildExcavationSolid(SketchExcavation excavation)
        {
            var excavationPolygons = new List<SketchPolygon>();

            if (excavation != null)
            {
                foreach (var excavationPolygon in excavation.Polygons3D)
                {
                    excavationPolygons.Add(Clone(excavationPolygon));
                }
            }

            return excavationPolygons;
        }

        private static SketchPolygon BuildSolid(SketchPolygon polygon, ICoordinateConverter coordinateConverter)
        {
            var solidSketch = new SketchPolygon
            {
                RoomHeight = polygon.RoomHeight
            };

            var solidLines = new List<SketchLine>();
            // Wall openings are read from the input line here, because the cloned floor line does
            // not carry them.
            foreach (var floorLine in polygon.PolyLines)
            {
                solidLines.Add(Clone(floorLine));
                solidLines.AddRange(BuildWallOpenings(floorLine, coordinateConverter));
            }

            //Vertical lines for height, a room height at or below MinRoomHeight does not create any additional lines
            if (polygon.RoomHeight > MinRoomHeight)
            {
                // A vertical corner edge rises from the start of every floor line.
                foreach (var floorLine in polygon.PolyLines)
                {
                    solidLines.Add(GetCornerEdge(floorLine.StartPoint, polygon.RoomHeight));
                }

                if (polygon.PolyLines.Any())
                {
                    var firstLine = polygon.PolyLines.First();
                    var lastLine = polygon.PolyLines.Last();

                    // An open outline has one more corner than it has lines, so its final end
                    // point also gets an edge; a closed outline already got that corner from its
                    // first line. An open run of 3 lines gets 4 corner edges.
                    if (!SketchPoint.IsSamePosition(firstLine.StartPoint, lastLine.EndPoint))
                    {
                        solidLines.Add(GetCornerEdge(lastLine.EndPoint, polygon.RoomHeight));
                    }
                }

                // The roof repeats each floor line raised by the room height. A closed square with
                // height 2.5 therefore yields 4 floor, 4 corner and 4 roof lines, plus any opening
                // lines.
                foreach (var floorLine in polygon.PolyLines)
                {
                    solidLines.Add(GetRoofEdge(floorLine, polygon.RoomHeight));
                }
            }

            solidSketch.PolyLines.AddRange(solidLines);

            return solidSketch;
        }

        private static IEnumerable<SketchLine> BuildWallOpenings(SketchLine line, ICoordinateConverter coordinateConverter)
        {
            var solidLines = new List<SketchLine>();

            foreach (var wallOpenings in line.WallOpening)
            {
                solidLines.AddRange(BuildWallOpening(wallOpenings, line, coordinateConverter));
            }

            return solidLines;
        }

        private static Vector GetLineDirection(SketchLine line)
        {
            // Only the plan components are used, so openings are laid out horizontally along the
            // wall even when the floor line slopes in Z.
            var result = new Vector(line.EndPoint.X - line.StartPoint.X, line.EndPoint.Y - line.StartPoint.Y, 0);
            result = result.GetNorm();
            return result;
        }

        private static IEnumerable<SketchLine> BuildWallOpening(SketchWallOpening opening, SketchLine line, ICoordinateConverter coordinateConverter)
        {
            var result = new List<SketchLine>();

            // A door stands on the wall base and has no bottom line; windows and inside-ground
            // openings get a full frame, and any other opening type yields no lines.
            if (opening.WallOpeningType == WallOpeningType.Door)
            {
                result.AddRange(BuildDoor(opening, line, coordinateConverter));
            }
            else if(opening.WallOpeningType == WallOpeningType.Window || opening.WallOpeningType == WallOpeningType.InsideGround)
            {
                result.AddRange(BuildWindow(opening, line, coordinateConverter));
            }
            return result;
        }

        private static IEnumerable<SketchLine> BuildWindow(SketchWallOpening opening, SketchLine line, ICoordinateConverter coordinateConverter)
        {
            var middle = opening.GetPosition(line, coordinateConverter);
            var direction = GetLineDirection(line);

            var result = new List<SketchLine>();
            var width = opening.Width;
            var height = opening.Height;
            var distanceFromGround = opening.DistanceFromGround;

            // NaN check for all parameters
            if (!double.IsNaN(width) && !double.IsNaN(height) && !double.IsNaN(distanceFromGround))
            {
                // Any size left as NaN leaves the window without lines. toTop lifts the wall
                // position to the sill at DistanceFromGround, and the two side vectors reach half
                // the width each way along the wall. fromTopToBottom points up by Height and takes
                // a bottom corner to its top corner.
                Vector toRightPoint = (width / 2) * direction;
                Vector toLeftPoint = (-1) * toRightPoint;
                Vector toTop = new Vector(0, 0, distanceFromGround);
                Vector fromTopToBottom = new Vector(0, 0, height);

                // For width 1.2, height 1.0 and sill 0.9, with a unit +X direction and the
                // converted position at (2, 0, 0), the corners are (2.6, 0, 0.9), (1.4, 0, 0.9),
                // (2.6, 0, 1.9) and (1.4, 0, 1.9).
                var toOpeningPoint = GetShifted(coordinateConverter.Convert(middle), toTop);
                var rightPointBot = GetShifted(toOpeningPoint, toRightPoint);
                var rightPointTop = GetShifted(rightPointBot, fromTopToBottom);
                result.Add(new SketchLine(rightPointBot, rightPointTop)
                {
                    Measurement = height
                });
                var leftPointBot = GetShifted(toOpeningPoint, toLeftPoint);
                var leftPointTop = GetShifted(leftPointBot, fromTopToBottom);

                result.Add(new SketchLine(leftPointBot, leftPointTop)
                {
                    Measurement = height
                });
                // The bottom and top lines use cloned corners, so they share no point object with
                // the side lines; their Measurement is the opening width, while the side lines
                // carry the height.
                result.Add(new SketchLine(Clone(rightPointBot), Clone(leftPointBot))
                {
                    Measurement = width
                });
                result.Add(new SketchLine(Clone(rightPointTop), Clone(leftPointTop))
                {
                    Measurement = width
                });
            }

            return result;
        }

        private static IEnumerable<SketchLine> BuildDoor(SketchWallOpening opening, SketchLine line, ICoordinateConverter coordinateConverter)
        {
            var middle = opening.GetPosition(line, coordinateConverter);
            var direction = GetLineDirection(line);

            var result = new List<SketchLine>();
            var width = opening.Width;
            var height = opening.Height;

            // NaN check for all parameters
            if (!double.IsNaN(width) && !double.IsNaN(height))
            {
                // A door has no sill offset: its bottom corners sit on the converted wall
                // position, half the width to either side.
                Vector toRightPoint = (width / 2) * direction;
                Vector toLeftPoint = (-1) * toRightPoint;
                Vector fromTopToBottom = new Vector(0, 0, height);

                // Right side of the door
                var rightPointBot = GetShifted(coordinateConverter.Convert(middle), toRightPoint);
                var rightPointTop = GetShifted(rightPointBot, fromTopToBottom);
                result.Add(new SketchLine(rightPointBot, rightPointTop)
                {
                    Measurement = height
                });

                // Left side of the door
                var leftPointBot = GetShifted(coordinateConverter.Convert(middle), toLeftPoint);
                var leftPointTop = GetShifted(leftPointBot, fromTopToBottom);
                result.Add(new SketchLine(leftPointBot, leftPointTop)
                {
                    Measurement = height
                });

                // Only the top line joins the two sides; no line crosses the bottom of the door.
                result.Add(new SketchLine(Clone(rightPointTop), Clone(leftPointTop))
                {
                    Measurement = width
                });
            }

            return result;
        }

        /// <summary>
        /// Returns a new SketchPoint shifted by the given vector
        /// </summary>
        private static SketchPoint GetShifted(SketchPoint point, Vector shift)
        {
            // The input point is left untouched, which lets BuildWindow and BuildDoor derive
            // several corners from one base point.
            var result = Clone(point);
            result.X += shift.X;
            result.Y += shift.Y;
            result.Z += shift.Z;
            return result;
        }

        private static SketchLine GetCornerEdge(SketchPoint corner, double roomHeight)
        {
            // The start is a copy of the corner and keeps IsMeasured; the top point is new and
            // sets only X, Y and Z. Measurement records the room height.
            return new SketchLine
            {
                StartPoint = Clone(corner),
                EndPoint = new SketchPoint
                {
                    X = corner.X,
                    Y = corner.Y,
                    Z = corner.Z + roomHeight
                },
                Measurement = roomHeight
            };
        }

        private static SketchLine GetRoofEdge(SketchLine wallEdge, double roomHeight)
        {
            // The copy keeps the floor line's Measurement and raises both ends by the room height
            // above their own Z.
            var roofEdge = Clone(wallEdge);
            roofEdge.StartPoint.Z += roomHeight;
            roofEdge.EndPoint.Z += roomHeight;
            return roofEdge;
        }

        private static void Center(Sketch3D sketch)
        {
            var boundingBox = sketch.GetBoundingBox(false);
            // Negating the box center moves the model so that center lands on the origin.
            var shift = -1 * boundingBox.Center;
            Shift(sketch, shift);
        }

        private static void Shift(Sketch3D sketch, Vector amount)
        {
            // Points are moved in place; only polygon lines and Points are shifted, not
            // SecurePoints.
            foreach (var polygon in sketch.Polygons)
            {
                foreach (var polyLine in polygon.PolyLines)
                {
                    Shift(polyLine, amount);
                }
            }

            foreach (var point in sketch.Points)
            {
                Shift(point, amount);
            }
        }

        private static void Shift(SketchLine line, Vector amount)
        {
            Shift(line.StartPoint, amount);
            Shift(line.EndPoint, amount);
        }

        private static void Shift(SketchPoint point, Vector amount)
        {
            point.X += amount.X;
            point.Y += amount.Y;
            point.Z += amount.Z;
        }

        private static SketchLine Clone(SketchLine line)
        {
            // Wall openings are not copied, so a cloned line carries only its points, style,
            // description and measurement.
            return new SketchLine
            {
                Description = line.Description,
                StartPoint = Clone(line.StartPoint),
                EndPoint = Clone(line.EndPoint),
                LineStyle = line.LineStyle,
                Measurement = line.Measurement
            };
        }

        private static IList<SketchPolygon> ToFloor(IList<SketchPolygon> polygons)
        {
            return polygons.Select(ToFloor).ToList();
        }

        private static SketchPolygon ToFloor(SketchPolygon polygon)
        {
            var floorPolygon = new SketchPolygon
            {
                RoomHeight = polygon.RoomHeight,
                PolyLines = ToFloor(polygon.PolyLines)
            };

            return floorPolygon;
        }

        private static XmlSerializableList<SketchLine> ToFloor(IList<SketchLine> polyLines)
        {
            var result = new XmlSerializableList<SketchLine>();
            result.AddRange(polyLines.Select(ToFloor));

            return result;
        }

        private static SketchLine ToFloor(SketchLine line)
        {
            // Unlike Clone, this keeps the WallOpening reference, so BuildSolid can still turn
            // openings into lines after flattening.
            var floorLine = new SketchLine
            {
                Description = line.Description,
                StartPoint = ToFloor(line.StartPoint),
                EndPoint = ToFloor(line.EndPoint),
                LineStyle = line.LineStyle,
                WallOpening = line.WallOpening,
                Measurement = line.Measurement
            };

            return floorLine;
        }

        private static SketchPoint ToFloor(SketchPoint point)
        {
            // IsMeasured is not set here, so the flattened point does not take the source point's
            // value.
            var floorPoint = new SketchPoint
            {
                X = point.X,
                Y = point.Y,
                Z = 0
            };

            return floorPoint;
        }

        private static SketchPoint Clone(SketchPoint point)
        {
            var floorPoint = new SketchPoint
            {
                X = point.X,
                Y = point.Y,
                Z = point.Z,
                IsMeasured = point.IsMeasured
            };

            return floorPoint;
        }

        private static SketchPolygon Clone(SketchPolygon polygon)
        {
            // A new line list with cloned lines is built, so later changes to either polygon's
            // lines leave the other unaffected.
            var clone = new SketchPolygon
            {
                RoomHeight = polygon.RoomHeight,
                PolyLines = new XmlSerializableList<SketchLine>()
            };

            foreach (var item in polygon.PolyLines)
            {
                clone.PolyLines.Add(Clone(item));
            }

            return clone;
        }
    }
}
