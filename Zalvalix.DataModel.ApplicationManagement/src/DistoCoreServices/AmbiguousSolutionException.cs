/*
 * Thrown when a solve has more than one solution. It wraps the DistoCoreException that reported
 * this and exposes the picture points it was built with.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class AmbiguousSolutionException : Exception
    {
        private readonly IList<PicturePoint> _imagePoints;

        public AmbiguousSolutionException(DistoCoreException innerException, IList<PicturePoint> imagePoints)
            : base("There are multiple solutions!", innerException)
        {
            _imagePoints = imagePoints;
        }

        public IList<PicturePoint> ImagePoints
        {
            get { return _imagePoints; }
        }
    }
}
