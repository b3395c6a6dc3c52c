/*
 * A 3D point built on IPoint3D. Beside its coordinates it holds a computation state, an accuracy
 * and a reference count, the picture points it was found from, unconfirmed matching solutions and
 * a solution type. The slope and horizontal distance methods work out the straight-line distance
 * to another IPoint3D in three and two dimensions, returning NaN if reading the other point fails.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    using System;
    using System.Collections.Generic;
    using Zalvalix.Core.DistoMath;
    using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

    public class ScenePoint : IPoint3D
    {
        private PointComputationStates _computationState;
        private double _x;
        private double _y;
        private double _z;
        private Accuracy _accuracy;
        private int _refCount;
        private List<PicturePoint> _picturePoints;
        private List<MatchingPoint> _unconfirmedSolutions;
        private PointSolutionType _pointSolutionType;

        public ScenePoint()
        {
            this._picturePoints = new List<PicturePoint>();
            this._unconfirmedSolutions = new List<MatchingPoint>();
            // A new point starts as Confirmed.
            this._pointSolutionType = Zalvalix.DataModel.Common.DistoFileModel.PointSolutionType.Confirmed;
        }
        
        public PointComputationStates ComputationState
        {
            get { return _computationState; }
            set { _computationState = value; }
        }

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

        public Accuracy Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }

        /// <summary>
        /// A plain settable count; nothing in this class raises or lowers it.
        /// </summary>
        public int RefCount
        {
            get { return _refCount; }
            set { _refCount = value; }
        }

        public List<PicturePoint> PicturePoints
        {
            get { return _picturePoints; }
            set { _picturePoints = value; }
        }

        public List<MatchingPoint> UnconfirmedSolutions
        {
            get { return _unconfirmedSolutions; }
            set { _unconfirmedSolutions = value; }
        }

        public PointSolutionType PointSolutionType
        {
            get { return _pointSolutionType; }
            set { _pointSolutionType = value; }
        }

        public override string ToString()
        {
            return string.Format("Scene Point X={0}, Y={1}, Z={2}", X, Y, Z);
        }

        /// <summary>
        /// Euclidean distance in 3D; from (0,0,0) to (3,4,12) it gives sqrt(9+16+144) = 13. A null
        /// argument throws a NullReferenceException, which the catch turns into NaN, as it does for
        /// any exception from the getters.
        /// </summary>
        public double GetSlopeDist(IPoint3D secondPoint)
        {
            try
            {
                var deltaX = secondPoint.X - this.X;
                var deltaY = secondPoint.Y - this.Y;
                var deltaZ = secondPoint.Z - this.Z;

                return Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
            }
            catch
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Ignores Z; from (0,0,0) to (3,4,12) it gives sqrt(9+16) = 5.
        /// </summary>
        public double GetHorDist(IPoint3D secondPoint)
        {
            try
            {
                var deltaX = secondPoint.X - this.X;
                var deltaY = secondPoint.Y - this.Y;

                return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            }
            catch
            {
                return double.NaN;
            }
        }
    }
}
