/*
 * Builds the layer definitions and command objects sent to the viewer. Every method is static and
 * no state is kept between calls. The layer creators return a Layer whose Execute member carries a
 * type-specific configuration. The geometry, selection, move and remove helpers wrap a query in a
 * LayerCommand that pairs it with the target layer id. FeatureObjectFactory assembles the feature
 * shapes and they are only wrapped here, while CreateMoveString produces the JSON text for a point
 * move directly instead of building command objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service
{
    public class CommandHelper
    {
        #region create commands

        /// <summary>
        /// Creates a layer for displaying fractal images
        /// </summary>
        public static Layer CreateImageLayer(ImageLayer layer)
        {
            // The bitmap extent spans 0..Width by 0..Height, with tiles of Tilesize in both
            // directions. StartY is the top edge of that span and ScaleY is negative, so these two
            // values are set as a pair. For a 1024x768 layer with tile size 256, MaxExtent is {0,
            // 0, 1024, 768} and StartY is 768. The configuration name is fixed to "Fractal"
            // whatever layer.Name holds; layer.Name only names the Layer itself.
            var imageLayer = new Layer
            {
                Execute = new SetConfiguration
                {
                    Configure = new ImageConfigure
                    {
                        BitmapX = layer.Width,
                        BitmapY = layer.Height,
                        HeightOffset = 0,
                        MaxExtent = new[] { 0, 0, layer.Width, layer.Height },
                        Name = "Fractal",   
                        Projection = "NONE",
                        RotateX = 0,
                        RotateY = 0,
                        ScaleX = 1,
                        ScaleY = -1,
                        SourceId = 0,
                        StartX = 0,
                        StartY = layer.Height,
                        TileX = layer.Tilesize,
                        TileY = layer.Tilesize,
                        UseBorderTile = true,
                        UseParentTile = true
                    }
                },
                Id = layer.Id,
                Name = layer.Name,
                Priority = layer.Priority,
                Type = "LocalMapService",
                Visible = true
            };
            return imageLayer;
        }

        #region feature layers

        /// <summary>
        /// The default style here governs selected features. The inner and outer selection colours
        /// are given the same value, as are the two blend factors, and SelectionScaleFactor 1.5 is
        /// passed with them. Name and type are fixed, so only the id and priority vary between
        /// calls.
        /// </summary>
        public static Layer CreateFeatureLayer(int layerId, int priority)
        {
            var layer = new Layer
            {
                Execute = new FeatureConfigure
                {
                    Configure = new SetDefaultStyle
                    {
                        SelectionOuterBlendFactor = 1,
                        SelectionInnerBlendFactor = 1,
                        SelectionInnerColor = new[] { 1, 1, 0, 1.0 },
                        SelectionOuterColor = new[] { 1, 1, 0, 1.0 },
                        SelectionScaleFactor = 1.5,
                        UseCustomStyle = true,
                        Projection = "NONE"
                    }
                },
                Id = layerId,
                Name = "Demo feature",
                Priority = priority,
                Type = "Features",
                Visible = true
            };
            return layer;
        }

        #endregion feature layers

        #region map layers
        /// <summary>
        /// Creates a MAP layer.
        /// </summary>
        public static Layer CreateMapLayer(int layerId)
        {
            // Priority is fixed at 1 here, while CreateMapGeometry uses 2, so the caller's layer
            // id is the only value that varies.
            var layer = new Layer
            {
                Execute = new MapConfigure
                {
                    Configure = new MapConfiguration
                    {
                        Type = 0,
                        BlendingTime = 0
                    }
                },
                Id = layerId,
                Name = "map layer",
                Priority = 1,
                Type = "Map",
                Visible = true
            };
            return layer;
        }
        #endregion map layers


        #region ground geometry
        /// <summary>
        /// Creates a MapGeometry layer - used for rendering 3D elevation maps and draping
        /// </summary>
        public static Layer CreateMapGeometry(int layerId)
        {
            // Skirt generation and texture-coordinate compression are both switched off, and
            // priority is fixed at 2.
            var layer = new Layer
            {
                Execute = new MapGeometryConfigure
                {
                    Configure = new Telrenex.Api.Service.DataModel.MapGeometryConfiguration
                    {
                     CompressTextCoord = false,
                     GenerateSkirt = false
                    }
                },
                Id = layerId,
                Name = "map geometry",
                Priority = 2,
                Type = "MapGeometry",
                Visible = true
            };
            return layer;
        }
        #endregion

        #region geometry commands

        /// <summary>
        /// Creates a line
        /// </summary>
        public static LayerCommand CreateLine(World2DPoint start, World2DPoint end, string id, int layerId, double rotation, double zOffset)
        {
            // FeatureObjectFactory builds the line feature object. This overload forwards the
            // rotation, while the one below omits it.
            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.Build2DLine(start, end, id, rotation, zOffset)
            };

            return new LayerCommand(cmd, layerId);
        }
        /// <summary>
        /// Create a line with no rotation
        /// </summary>
        public static LayerCommand CreateLine(World2DPoint start, World2DPoint end, string id, int layerId, double zOffset)
        {
            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.Build2DLine(start, end, id, zOffset)
            };

            return new LayerCommand(cmd, layerId);
        }

        /// <summary>
        /// In the 3D variant, start and end keep their own Z values, so no zOffset or rotation is
        /// taken.
        /// </summary>
        public static LayerCommand CreateLine(World3DPoint start, World3DPoint end, string id, int layerId)
        {
            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.Build3DLine(start, end, id)
            };

            return new LayerCommand(cmd, layerId);
        }

        /// <summary>
        /// The circle is built at the given position with the given rotation and zOffset, then
        /// wrapped for layerId.
        /// </summary>
        public static LayerCommand CreateCircle(World2DPoint position, double rotation, string id, int layerId, double zOffset)
        {
            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.BuildCircle(position, rotation, id, zOffset)
            };

            return new LayerCommand(cmd, layerId);
        }

        public static LayerCommand CreatePolyTexture(IList<World2DPoint> points, string id, int layerId)
        {
            // The 2D points are copied into Map3DPoint values with Z set to 0 before the factory
            // gets them. Point order is kept, so (10,20),(30,40) becomes (10,20,0),(30,40,0).
            var pts = new Map3DPoint[points.Count];
            for (var i = 0; i < points.Count; i++)
            {
                var point2D = points[i];
                pts[i] = new Map3DPoint(point2D.X, point2D.Y, 0);
            }

            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.BuildPolyTexture(pts, id)
            };

            return new LayerCommand(cmd, layerId);
        }
        public static LayerCommand CreatePolyTexture(IList<World3DPoint> points, string id, int layerId)
        {
            // This is the same conversion as the 2D overload, but each point keeps its own Z.
            var pts = new Map3DPoint[points.Count];
            for (var i = 0; i < points.Count; i++)
            {
                var point3D = points[i];
                pts[i] = new Map3DPoint(point3D.X, point3D.Y, point3D.Z);
            }

            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.BuildPolyTexture(pts, id)
            };

            return new LayerCommand(cmd, layerId);
        }

        public static LayerCommand CreateTextTexture(World2DPoint position, double rotation, string text, string id, int layerId, double zOffset)
        {
            // The alignment defaults to TopCenter and the call is forwarded to the full overload.
            return CreateTextTexture(position, rotation, text, id, layerId, ETextAlignment.TopCenter, zOffset);
        }
        public static LayerCommand CreateTextTexture(ETextAlignment alignment, World2DPoint position, double rotation, string text, string id, int layerId, double zOffset)
        {
            // Only the parameter order differs: alignment comes first here and is passed through
            // unchanged.
            return CreateTextTexture(position, rotation, text, id, layerId, alignment, zOffset);
        }

        public static LayerCommand CreateTextTexture(World2DPoint position, double rotation, string text, string id, int layerId, ETextAlignment alignment, double zOffset)
        {
            
            var cmd = new CmdAddObject
            {
                FeatureObject = FeatureObjectFactory.BuildTextTexture(position, rotation, text, id, alignment,zOffset)
            };

            return new LayerCommand(cmd, layerId);
        }

        #endregion

        #region set position, selection

        public static LayerCommand SetPositionCommand(int x, int y)
        {
            var cmd = new CmdSetPosition { Position = new Position { X = x, Y = y } };
            // The position query takes a fixed layer id of -1 rather than one supplied by the
            // caller.
            return new LayerCommand(cmd, -1);
        }

        public static LayerCommand SetSelection(string elementId, int layerId)
        {
            // One element id is added to the layer's selection set; ClearSelection does the
            // clearing separately.
            var cmd = new CmdAddToSelection { SetSelectionSet = new SelectionSet { Selection = elementId } };
            return new LayerCommand(cmd, layerId);
        }

        public static LayerCommand ClearSelection(int layerId)
        {
            // Clearing sends a null Selection, unlike SetSelection, which names an element.
            var cmd = new CmdClearSelectionSet { Selection = null };
            return new LayerCommand(cmd, layerId);
        }

        #endregion set position

        #region dynamic mesh commands

        /// <summary>
        /// Create dynamic mesh layer.
        /// </summary>
        /// <param name="id">Id of layer</param>
        /// <param name="name">Name of layer</param>
        public static Layer CreateMeshLayer(int id, string name)
        {
            // Overlay rendering is on and priority is fixed at 1 for every mesh layer built here.
            var layer = new Layer
            {
                Execute = new SetConfiguration
                {
                    Configure = new MeshConfigure
                    {
                        Type = 0,
                        OverlayRendering = true
                    }
                },
                Id = id,
                Name = name,
                Priority = 1,
                Type = "DynamicMesh",
                Visible = true
            };
            return layer;
        }

        /// <summary>
        /// The vertices are flat x,y,z triples. Vertices 0 and 1 sit at x = -0.13 and 0.13 on the X
        /// axis, and vertices 2 and 3 sit at y = -0.13 and 0.13 on the Y axis. The edge list joins
        /// 0 to 1 and 2 to 3, which gives two crossing strokes centred on the origin. The edge
        /// indices are stored as floats.
        /// </summary>
        public static LayerCommand MeshCrosshair(int layerId)
        {
            // Vertice table: 4 points with their 3D coordinates
            var vertices = new[]
                {
                    -0.13f, 0.0f, 0.0f,
                    0.13f, 0.0f, 0.0f,
                    0.0f, -0.13f, 0.0f,
                    0.0f, 0.13f, 0.0f,
                };

            // Edge Indices: 2 edges, each given by its 2 vertices
            var edges = new[]
                {
                    0f, 1f, 2f, 3f
                };

            float[][] colors = { new[] { 0.0f, 0.0f, 1.0f } };
            // There are four zero entries, as many as there are vertices, and each refers to entry
            // 0 of the single-colour table above, so the whole cross uses that one colour.
            var t = new float[4];

            // No point indices are listed, so the mesh content is the two edges alone.
            var points = new float[0];


            var cmd = new CmdSetMesh
            {
                SetMesh = new Mesh
                {
                    ColorIndices = t,
                    ColorTable = colors,
                    EdgeIndices = edges,
                    PointIndices = points,
                    Vertices = vertices,
                    LineWidth = 10,
                    PointSize = 50
                }
            };
            return new LayerCommand(cmd, layerId);
        }
        #endregion dynamic mesh commands

        /// <summary>
        /// The SetClearColor command itself is returned rather than a LayerCommand, so it carries
        /// no layer id. The r, g and b values are passed through unchanged.
        /// </summary>
        public static SetClearColor ClearColor(double r, double g, double b)
        {
            var cmd = new SetClearColor
            {
                ClearColor = new DataModel.ClearColor
                {
                    R = r,
                    G = g,
                    B = b
                },
            };

            return cmd;
        }

        #region move point to new position
        #region update move point
        public static LayerCommand CreateMoveCommand(World2DPoint newPos, string id, int index, int layerId)
        {
            // The move targets the point at PointIndex of object id and places it at newPos. Z is
            // always sent as 0.
            var cmd = new CmdMovePoint
            {
                MovePoint = new DataModel.MovePoint
                {
                    X = newPos.X,
                    Y = newPos.Y,
                    Z = 0,
                    Id = id,
                    PointIndex = index
                }
            };
            return new LayerCommand(cmd, layerId);
        }
        /// <summary>
        /// Create a move string - due to performance issues better to build a command string deirectly and send using executeOnLayerString
        /// </summary>
        public static string CreateMoveString(World2DPoint newPos, string id, int index, int layerId)
        {
            // Formatting with the invariant culture makes doubles always use a dot as the decimal
            // separator, whatever the machine's locale; a comma would break the JSON. For example,
            // newPos (1.5, 2), id "a", index 3 and layer 7 give
            // {"executeOnLayer":{"query":{"movePoint":{"x":1.5,"y":2,"z":0.0,"id":"a","name":null,"point-index":3}},"id":7,"stop-at-first-success":false,"execute-on-hidden":false}}.
            return string.Format(CultureInfo.InvariantCulture, FormatMove, newPos.X, newPos.Y, id, index, layerId);
        }

        /// <summary>
        /// Doubled braces are literal braces in string.Format. The placeholders are {0} x, {1} y,
        /// {2} id, {3} point index and {4} layer id, and the id is inserted between quotes exactly
        /// as given.
        /// </summary>
        private const string FormatMove = "{{\"executeOnLayer\":{{\"query\":{{\"movePoint\":{{\"x\":{0},\"y\":{1},\"z\":0.0,\"id\":\"{2}\",\"name\":null,\"point-index\":{3}}}}},\"id\":{4},\"stop-at-first-success\":false,\"execute-on-hidden\":false}}}}";

        #endregion update move point

        public static LayerCommand SetDisplayBoundingBox(double width, double height, int layerId)
        {
            // Width and height become the maximum longitude and latitude, and both minimums are 0.
            // So SetDisplayBoundingBox(1024, 768, 3) yields a box from (0, 0) to (1024, 768) for
            // layer 3.
            var cmd = new SetDisplayBoundingBox
            {
                DisplayBoundingBox = new DisplayBoundingBox
                {
                    MaxLongitude = width,
                    MaxLatitude = height,
                    MinLongitude = 0.0,
                    MinLatitude = 0.0
                }
            };

            return new LayerCommand(cmd, layerId);
        }

        #endregion move point to new position

        #region delete commands

        public static LayerCommand RemoveObject(string id, int layerId)
        {
            var cmd = new CmdRemoveObject
            {
                RemoveObjects = new RemoveObjects
                {
                    Id = id
                }
            };

            return new LayerCommand(cmd, layerId);
        }

        public static LayerCommand RemoveObjects(IList<string> ids, int layerId)
        {
            // The ids are joined with commas and sent as one id string through RemoveObject, so
            // ["a", "b", "c"] becomes "a,b,c". A comma is put only before each id after the first.
            var sb = new StringBuilder(); 
            foreach (var id in ids)
            {
                if (sb.Length > 0)
                {
                    sb.Append("," + id);
                }
                else
                {
                    sb.Append(id);
                }
            }
            return RemoveObject(sb.ToString(), layerId);
        }

        #endregion

        #endregion create commands
    }
}
