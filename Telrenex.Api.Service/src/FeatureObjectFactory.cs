using System;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// Factory to handle the creation of feature objects for the passing to the TelreNex library
    /// </summary>
    public class FeatureObjectFactory
    {
        /// <summary>
        /// Create a 2D line feature object
        /// </summary>
        /// <param name="start">the start 2d point of the line</param>
        /// <param name="end">the end 2d point of the line</param>
        /// <param name="id">the id for the feature object</param>
        /// <param name="zOffset">the z offset, put the feature closer or further away from the camera.</param>
        /// <returns>FeatureObject that represents a 2d line</returns>
        public static FeatureObject Build2DLine(World2DPoint start, World2DPoint end, string id, double rotation, double zOffset)
        {
            // Both ends share zOffset, so the line lies flat at one depth. The rotation is passed
            // through unchanged.
            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(start.X, start.Y, zOffset),
                    new Map3DPoint(end.X, end.Y, zOffset)
                },
                Name = "Line",
                Type = "lines",
                Id = id,
                Closed = true,
                Rotation = rotation
            };

        }

        /// <summary>
        /// Create a 2D line feature object
        /// </summary>
        /// <param name="start">the start 2d point of the line</param>
        /// <param name="end">the end 2d point of the line</param>
        /// <param name="id">the id for the feature object</param>
        /// <param name="zOffset">the z offset, put the feature closer or further away from the camera.</param>
        /// <returns>FeatureObject that represents a 2d line</returns>
        public static FeatureObject Build2DLine(World2DPoint start, World2DPoint end, string id, double zOffset)
        {
            // Same as the overload above, but Rotation keeps its default because none is given.
            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(start.X, start.Y, zOffset),
                    new Map3DPoint(end.X, end.Y, zOffset)
                },
                Name = "Line",
                Type = "lines",
                Id = id,
                Closed = true,
            };
        }

        /// <summary>
        /// Create a 3d line feature object
        /// </summary>
        /// <param name="start">the start point of the line</param>
        /// <param name="end">the end point of the line</param>
        /// <param name="id">the id for the feature</param>
        /// <returns>FeatureObject that represents a 3D line</returns>
        public static FeatureObject Build3DLine(World3DPoint start, World3DPoint end, string id)
        {
            // Each end keeps its own Z, so unlike the 2D builders the line may slope in depth.
            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(start.X, start.Y, start.Z),
                    new Map3DPoint(end.X, end.Y, end.Z)
                },
                Name = "Line",
                Type = "lines",
                Id = id,
                Closed = true,
            };
        }

        /// <summary>
        /// Create 3D Point Style Feature Object
        /// </summary>
        /// <param name="point">Point to add  to the Telrenex</param>
        /// <param name="id">Id assigned to the Feature</param>
        /// <returns>FeatureObject with Point motif</returns>
        public static FeatureObject Build3DPoint(World3DPoint point, string id)
        {
            // A single world point is sent as a circle feature. No rotation is set, so it keeps
            // its default.
            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(point.X, point.Y, point.Z)
                },
                Name = "Circle",
                Type = "circles",
                Id = id
            };
        }

        /// <summary>
        /// Create a circle at the given position
        /// </summary>
        /// <param name="position">A 2d position in the world to place the circle</param>
        /// <param name="rotation">rotation to apply to the feature</param>
        /// <param name="id">the id for the circle</param>
        /// <param name="zOffset">the z offset of the circle</param>
        /// <returns>FeatureObject, representing a circle</returns>
        public static FeatureObject BuildCircle(World2DPoint position, double rotation, string id, double zOffset)
        {
            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(position.X, position.Y, zOffset)
                },
                Name = "Circle",
                Type = "circles",
                Id = id,
                Rotation = rotation
            };
        }

        /// <summary>
        /// Create a feature object that represents a polygon that can have a texture assigned to it.
        /// </summary>
        /// <param name="points">the points that define the polygon</param>
        /// <param name="id">the id of the polygon</param>
        /// <returns>FeatureObject representing a polygon</returns>
        public static FeatureObject BuildPolyTexture(Map3DPoint[] points, string id)
        {
            // The caller's array is stored by reference, not copied, so later changes to it show
            // up in this feature.
            return new FeatureObject
            {
                Points = points,
                Name = "Poly",
                Type = "poly",
                Id = id
            };
        }

        /// <summary>
        /// Create a feature object that represents text, the text faces the viewer
        /// </summary>
        /// <param name="position">the position of the text</param>
        /// <param name="rotation">the text rotation</param>
        /// <param name="text">the text to display</param>
        /// <param name="id">the id of the feature object</param>
        /// <returns>FeatureObject that represents the text placed in the world</returns>
        public static FeatureObject BuildTextTexture(World3DPoint position, double rotation, string text, string id, ETextAlignment alignment)
        {
            // Alignment is resolved before the object is built, so an unknown value throws and no
            // feature is returned.
            var alignmentValue = GetAlignment(alignment);

            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(position.X, position.Y, position.Z)
                },
                Text = text,
                Name = "Text",
                Type = "text",
                Id = id,
                Alignment = alignmentValue,
                Rotation = rotation
            };
        }

        /// <summary>
        /// Create a feature object that represents text, the text faces the viewer
        /// </summary>
        /// <param name="position">the position of the text</param>
        /// <param name="rotation">the text rotation</param>
        /// <param name="text">the text to display</param>
        /// <param name="id">the id of the feature object</param>
        /// <param name="zOffset">the z position of the text, move it closer or further away from the viewer.</param>
        /// <returns>FeatureObject that represents the text placed in the world</returns>
        public static FeatureObject BuildTextTexture(World2DPoint position, double rotation, string text, string id, ETextAlignment alignment, double zOffset)
        {
            var alignmentValue = GetAlignment(alignment);

            return new FeatureObject
            {
                Points = new[]
                {
                    new Map3DPoint(position.X, position.Y, zOffset)
                },
                Text = text,
                Name = "Text",
                Type = "text",
                Id = id,
                Alignment = alignmentValue,
                Rotation = rotation
            };
        }

        /// <summary>
        /// Create a feature object that represents text, the text faces the viewer, the default alignment is used
        /// </summary>
        /// <param name="position">the position of the text</param>
        /// <param name="rotation">the text rotation</param>
        /// <param name="text">the text to display</param>
        /// <param name="id">the id of the feature object</param>
        /// <param name="zOffset">the z position of the text, move it closer or further away from the viewer.</param>
        /// <returns>FeatureObject that represents the text placed in the world</returns>
        public static FeatureObject BuildTextTexture(World2DPoint position, double rotation, string text, string id, double zOffset)
        {
            // TopCenter is the alignment used by overloads that take none.
            return BuildTextTexture(position, rotation, text, id, ETextAlignment.TopCenter, zOffset);
        }

        /// <summary>
        /// Create a feature object that represents text, the text faces the viewer, the default alignment is used
        /// </summary>
        /// <param name="alignment">the text alignment</param>
        /// <param name="position">the position of the text</param>
        /// <param name="rotation">the text rotation</param>
        /// <param name="text">the text to display</param>
        /// <param name="id">the id of the feature object</param>
        /// <param name="zOffset">the z position of the text, move it closer or further away from the viewer.</param>
        /// <returns>FeatureObject that represents the text placed in the world</returns>
        public static FeatureObject BuildTextTexture(ETextAlignment alignment, World2DPoint position, double rotation, string text, string id, double zOffset)
        {
            // Only the parameter order differs. It forwards to the overload that takes alignment
            // after id.
            return BuildTextTexture(position, rotation, text, id, alignment, zOffset);
        }

        /// <summary>
        /// Get the string representation of the text alignment
        /// </summary>
        private static string GetAlignment(ETextAlignment alignment)
        {
            // The library strings use the "CENTRE" spelling for the centre cases. Any value
            // outside the nine listed throws ArgumentOutOfRangeException.
            switch (alignment)
            {
                case ETextAlignment.TopLeft:
                    return "TOPLEFT";
                case ETextAlignment.TopCenter:
                    return "TOPCENTRE";
                case ETextAlignment.TopRight:
                    return "TOPRIGHT";
                case ETextAlignment.Left:
                    return "LEFT";
                case ETextAlignment.Center:
                    return "CENTRE";
                case ETextAlignment.Right:
                    return "RIGHT";
                case ETextAlignment.BottomLeft:
                    return "BOTTOMLEFT";
                case ETextAlignment.BottomCenter:
                    return "BOTTOMCENTRE";
                case ETextAlignment.BottomRight:
                    return "BOTTOMRIGHT";
                default:
                    throw new ArgumentOutOfRangeException(nameof(alignment));
            }
        }
    }
}
