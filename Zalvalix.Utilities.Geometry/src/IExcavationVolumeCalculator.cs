/*
 * Contract for computing a volume from a jagged array, with NaN defaults.
 */
namespace Zalvalix.Utilities.Geometry
{
    public interface IExcavationVolumeCalculator
    {
        double GetVolume(double[][] v, double slope = double.NaN, double h_1 = double.NaN, double z_b = double.NaN);
    }
}
