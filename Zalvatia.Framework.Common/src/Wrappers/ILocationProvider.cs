namespace Zalvatia.Framework.Common.Wrappers
{
    public interface ILocationProvider
    {
        /// <summary>
        /// The last known position; Latitude and Longitude are NaN when there is no fix.
        /// </summary>
        LocationDataDto GetLocation();
    }
}
