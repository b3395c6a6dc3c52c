/*
 * This class holds one polar measurement: a distance, the angles Hz and V in radians, and NiHz,
 * NiV and InclinationState, which are only printed here. Dist·sin(V) gives the horizontal part and
 * Dist·cos(V) gives the height.
 */
namespace Zalvalix.Service.P2P.Utils
{
    public class MeasurePolarResult
    {
        #region Public Properties

        public double Dist { get; set; }

        public double Hz { get; set; }

        public double V { get; set; }

        public double NiHz { get; set; }

        public double NiV { get; set; }

        public int InclinationState { get; set; }
        #endregion

        #region Public Methods

        public double GetHorDist()
        {
            return Dist * System.Math.Sin(V);
        }

        public double GetHorDist(MeasurePolarResult secondPoint)
        {
            var a = GetHorDist();
            var b = secondPoint.GetHorDist();
            // This is the law of cosines on the two horizontal distances. For example, distances 3
            // and 4 with an Hz difference of π/2 give c = 9 + 16 - 0 = 25, which leads to 5.
            var c = a * a + b * b - 2 * a * b * System.Math.Cos(secondPoint.Hz - Hz);
            // For nearly equal points, rounding can leave c slightly negative, and Sqrt would then
            // return NaN. Values within 1e-5 of zero are therefore returned as 0.
            if (System.Math.Abs(c) < 0.00001)
            {
                return 0;
            }
            return System.Math.Sqrt(c);
        }

        public double GetVertDist()
        {
            return Dist * System.Math.Cos(V);
        }

        public double GetVertDist(MeasurePolarResult secondPoint)
        {
            return secondPoint.GetVertDist() - GetVertDist();
        }

        public override string ToString()
        {
            return string.Format("Dist: {0}\n", Dist) +
            string.Format("Hz: {0} \n", Hz) +
            string.Format("V: {0} \n", V) +
            string.Format("NiHz: {0} \n", NiHz) +
            string.Format("NiV: {0} \n", NiV) +
            string.Format("InclinationState: {0} \n", InclinationState);
        }

        #endregion
    }
}
