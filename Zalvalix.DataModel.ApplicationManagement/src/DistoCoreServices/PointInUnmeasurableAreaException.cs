/*
 * Thrown when a point is placed in an area that cannot be measured. It wraps the
 * DistoCoreException that reported this and exposes the given picture points as
 * UnmeasurableAreaPoints.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class PointInUnmeasurableAreaException : Exception
    {
        private readonly IList<PicturePoint> _imagePoints;

        public PointInUnmeasurableAreaException(DistoCoreException innerException, IList<PicturePoint> imagePoints)
            : base("The point is placed in the unmeasurable area!", innerException)
        {
            _imagePoints = imagePoints;
        }

        public IList<PicturePoint> UnmeasurableAreaPoints
        {
            get => _imagePoints;
        }
    }
}
