/*
 * Holds three mutable double components, X, Y and Z, each behind a plain property, with no
 * validation or derived values.
 */
namespace Zalvatia.Framework.Droid
{
    class GravityVector
    {
        private double _x;
        private double _y;
        private double _z;

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public GravityVector() { }

    }
}
