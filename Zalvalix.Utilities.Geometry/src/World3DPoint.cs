using System;
using System.IO;
using Zalvalix.Core.DistoMath;
using Newtonsoft.Json;

namespace Zalvalix.Utilities.Geometry
{
    public class World3DPoint : IFastJsonObject, IPoint3D
    {
        private double _x;
        private double _y;
        private double _z;

        [JsonProperty(PropertyName = "x")]
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        [JsonProperty(PropertyName = "y")]
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        [JsonProperty(PropertyName = "z")]
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public World3DPoint() { }

        public double GetSlopeDist(IPoint3D p2)
        {
            // Any exception, such as the one raised when p2 is null, is turned into NaN. NaN
            // coordinates already produce NaN without throwing.
            try
            {
                var dx = p2.X - X;
                var dy = p2.Y - Y;
                var dz = p2.Z - Z;
                return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            catch
            {
                return Double.NaN;
            }
        }

        public double GetHorDist(IPoint3D p2)
        {
            try
            {
                var dx = p2.X - X;
                var dy = p2.Y - Y;
                return System.Math.Sqrt(dx * dx + dy * dy);
            }
            catch
            {
                return Double.NaN;
            }
        }

        public World3DPoint(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public double GetDistance(World3DPoint anotherPoint)
        {
            return System.Math.Sqrt((X - anotherPoint.X) * (X - anotherPoint.X) +
                                    (Y - anotherPoint.Y) * (Y - anotherPoint.Y) +
                                    (Z - anotherPoint.Z) * (Z - anotherPoint.Z));
        }

        /// <summary>
        /// Returns the angle of the segment above horizontal, in degrees from 0 to 90, whichever
        /// point comes first. For example, (0,0,0) and (3,0,4) give a height of 4, a slope distance
        /// of 5 and asin(0.8) ≈ 53.13°. Identical points give 0/0, so the result is NaN.
        /// </summary>
        public double GetSlopeAngleDegrees(World3DPoint anotherPoint)
        {
            var topPoint = Z > anotherPoint.Z ? this : anotherPoint;
            var bottomPoint = Z > anotherPoint.Z ? anotherPoint : this;

            // The top point lowered to the bottom point's Z, so its distance to the top equals the
            // height difference.
            var pointWithHeightOfTheTopPoint = new World3DPoint(topPoint.X, topPoint.Y, bottomPoint.Z);

            var oppositeHeight = topPoint.GetDistance(pointWithHeightOfTheTopPoint);

            var slopeDistance = topPoint.GetDistance(bottomPoint);

            return System.Math.Asin(oppositeHeight / slopeDistance) * 180 / System.Math.PI;
        }

        /// <summary>
        /// Writes x, y and z in that order. The text is read from the StringWriter only after the
        /// JsonTextWriter has been disposed, once all its output has been flushed.
        /// </summary>
        public string ToJson()
        {
            var stringWriter = new StringWriter();
            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();
                FastSerializationHelper.WritePropertyWithValue(writer, "x", X);
                FastSerializationHelper.WritePropertyWithValue(writer, "y", Y);
                FastSerializationHelper.WritePropertyWithValue(writer, "z", Z);
                writer.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
