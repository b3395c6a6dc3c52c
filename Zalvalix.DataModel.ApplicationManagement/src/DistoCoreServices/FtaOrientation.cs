/*
 * Groups an inclination and an angle set. Both are created in the constructor and cannot be
 * replaced, so they are filled through their own setters.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class FtaOrientation
    {
        private readonly FtaInclination _inclination;
        private readonly FtaAngles _angles;

        public FtaOrientation()
        {
            _inclination = new FtaInclination();
            _angles = new FtaAngles();
        }

        public FtaInclination Inclination { get { return _inclination; } }

        public FtaAngles Angles { get { return _angles; } }
    }
}
