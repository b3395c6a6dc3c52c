/*
 * Snapshot holding a sketch, builder values, measurement function, secure-station flag, secure and
 * relocation point counts, last selected relocation point and onboarding state as public fields.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Core.DistoMath;
using System.Collections.Generic;
using Zalvalix.Service.P2P.Relocation;

namespace Zalvalix.Service.P2P
{
    public class P2PMemento
    {
        public Sketch _sketch;
        public List<Point3D> _values;
        public MeasurementFunction _measurementFunction;
        public bool _wasSecureStation;
        public int _currentSecurePointCount;
        public int _currentRelocationPointCount;
        public SketchPoint _lastSelectedRelocationPoint;
        public P2POnboardingState _onboardingState;
    }
}
