/*
 * Collects new secure points measured from the current sensor location and, on completion, adds
 * them to the sketch. Start is allowed only while fewer than three secure points belong to the
 * converter's sensor location, that location exists in the sketch and the converter has one. Each
 * AddSecurePoint converts a polar measurement to Cartesian coordinates through the shared
 * converter and rejects it if it lies within the snap distance of a point already collected. Done
 * requires at least three collected points, copies them into the sketch, resets and raises
 * SecureStationFinished; DataChanged reports the other list and state changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Service.P2P.Utils.Exceptions;
using Zalvalix.Service.P2P.Utils.Helper;

using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.P2P.Relocation
{
    public class SecureStationController {
        /// <summary>
        /// Done needs at least this many collected points; SecureStationPossible allows starting
        /// only while fewer exist for the current sensor location.
        /// </summary>
        public const int RequiredSecurePointCount = 3;
        /// <summary>
        /// Largest slope distance, in the units of the converted coordinates, at which a new point
        /// counts as a repeat of a collected one.
        /// </summary>
        private const double P2PSnapDistance = 0.05;
        private readonly List<SketchPoint> _securePoints;
        private readonly PolarToCartesianConverter _polarToCartesianConverter;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (SecureStationController));
        private Sketch _sketch;
        private bool _isActive;
        public event EventHandler DataChanged;
        public event EventHandler SecureStationFinished;

        public int SecurePointCount
        {
            get {
                return this._securePoints.Count;
            }
        }

        public bool IsActive
        {
            get {
                return this._isActive;
            }
        }

        public bool SecureStationPossible
        {
            get {
                // While active, the controller's own collected points are counted, otherwise the
                // sketch's stored secure points; either way only points whose SensorLocation
                // equals the converter's sensor location id count. Example: two such points give a
                // count of 2, below 3, so stationing is possible if the other checks pass.
                bool validPointCount = this.IsActive ? (from point in this._securePoints
                                                        where point.SensorLocation.Equals(this._polarToCartesianConverter?.SensorLocation?.Id)
                                                        select point).Count() < RequiredSecurePointCount : (from point in this._sketch.SecurePoints
                                                                                        where point.SensorLocation.Equals(this._polarToCartesianConverter?.SensorLocation?.Id)
                                                                                        select point).Count() < RequiredSecurePointCount;
                // IsSensorLocationAvailable is evaluated first, and the && stops there when no
                // sketch location matches the converter's id.
                return (this.IsSensorLocationAvailable && this.IsCoordinateSystemDefined) && validPointCount;
            }
        }

        private bool IsSensorLocationAvailable
        {
            get {
                return this._sketch.SensorLocations .Any(location => location.Id.Equals(this._polarToCartesianConverter?.SensorLocation?.Id));
            }
        }

        private bool IsCoordinateSystemDefined
        {
            get {
                return this._polarToCartesianConverter.SensorLocation != null;
            }
        }

        public bool CanFinish
        {
            get {
                return this._securePoints?.Count >= RequiredSecurePointCount;
            }
        }

        public List<SketchPoint> SecurePoints
        {
            get {
                // Copies are built only from X, Y and Z, so changes to them do not reach the
                // collected list.
                return (from point3D in this._securePoints
                        select new SketchPoint(point3D.X, point3D.Y, point3D.Z)
                        ).ToList();
            }
        }

        public Sketch Sketch
        {
            get {
                return this._sketch;
            }
        }

        public SecureStationController(PolarToCartesianConverter polarToCartesianConverter, Sketch sketch)
        {
            this._securePoints = new List<SketchPoint>();
            this._polarToCartesianConverter = polarToCartesianConverter;
            this._sketch = sketch;
        }

        public void Start()
        {
            Logger.Info("Start");
            // While active, this check counts the controller's own list, so Start fails once three
            // points have been collected.
            if (!this.SecureStationPossible)
            {
                throw new InvalidOperationException("Secure Station not possible! Please validate if sensor position available or if already secure points are measured");
            }
            this._securePoints.Clear();
            this._isActive = true;
            this.NotifyDataChanged();
        }

        public void AddSecurePoint(MeasurePolarResult measurePolarResult)
        {
            Logger.Info("AddSecurePoint");
            if (!this._isActive)
            {
                throw new ControllerNotActiveException();
            }
            if (measurePolarResult == null)
            {
                throw new ArgumentNullException("measurePolarResult");
            }
            if (!this.IsCoordinateSystemDefined)
            {
                throw new CoordinateSystemNotDefinedException();
            }
            if (!this.IsSensorLocationAvailable)
            {
                throw new NoSensorLocationAvailableException();
            }

            Point3D point3D = this._polarToCartesianConverter.Convert(measurePolarResult);
            // Only points collected in this session are compared, not secure points already stored
            // in the sketch.
            if (this.CanSnapToExistingSecurePoint(point3D))
            {
                throw new PointAlreadyMeasuredException();
            }
            // Stamped with the local time of adding and with the converter's current sensor
            // location.
            this._securePoints.Add(PointHelper.ToSketchPoint(point3D, false, DateTime.Now, this._polarToCartesianConverter.SensorLocation));
            this.NotifyDataChanged();
        }

        public void Done()
        {
            Logger.Info("Done");
            if (!this._isActive)
            {
                throw new ControllerNotActiveException();
            }
            if (!this.CanFinish)
            {
                throw new NotEnoughSecurePointsException(RequiredSecurePointCount, this._securePoints.Count);
            }
            if (!this.IsCoordinateSystemDefined)
            {
                throw new CoordinateSystemNotDefinedException();
            }
            if (!this.IsSensorLocationAvailable)
            {
                throw new NoSensorLocationAvailableException();
            }
            // Points are added to the sketch in measurement order.
            foreach (SketchPoint sketchPoint in this._securePoints)
            {
                this._sketch.AddSecurePoint(sketchPoint);
            }

            // Reset clears the list after the copy; DataChanged is not raised here, and listeners
            // learn of the end from SecureStationFinished.
            this.Reset();
            this.NotifyStationingFinished();
        }

        public void Undo(Sketch sketch)
        {
            Logger.Info("Undo");
            if (!this._isActive)
            {
                throw new ControllerNotActiveException();
            }
            // The sketch is swapped even when there is nothing to remove, and DataChanged fires
            // only when a point was removed.
            this._sketch = sketch;
            if (this._securePoints.Any())
            {
                this._securePoints.RemoveAt(this._securePoints.Count - 1);
                this.NotifyDataChanged();
            }
        }

        public void Cancel()
        {
            Logger.Info("Cancel");
            this.Reset();
            this.NotifyDataChanged();
        }

        public void Restart(Sketch sketch, bool restartConverter = true)
        {
            Logger.Info("Restart");
            // Reset comes first, so the controller ends inactive; the converter is restarted for
            // the new sketch's type unless the caller passes false, and no event is raised.
            this.Reset();
            if (restartConverter)
            {
                this._polarToCartesianConverter.Restart(sketch.SketchType);
            }
            this._sketch = sketch;
        }

        private void Reset()
        {
            Logger.Info("Reset");
            this._securePoints.Clear();
            this._isActive = false;
        }

        private bool CanSnapToExistingSecurePoint(Point3D securePoint)
        {
            foreach (SketchPoint sketchPoint in this._securePoints)
            {
                // Example: with a snap distance of 0.05, a point 0.03 from a collected one is
                // rejected and one 0.06 away is accepted.
                if (securePoint.GetSlopeDist(sketchPoint) <= P2PSnapDistance)
                {
                    return true;
                }
            }
            return false;
        }

        private void NotifyDataChanged()
        {
            EventHandler dataChanged = this.DataChanged;
            dataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyStationingFinished()
        {
            EventHandler securePointsChanged = this.SecureStationFinished;
            securePointsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
