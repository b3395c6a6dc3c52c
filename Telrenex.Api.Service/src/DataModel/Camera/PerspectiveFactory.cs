using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class PerspectiveFactory
    {
        private const double BelnoDexLimitation = 0.0001;

        /// <summary>
        /// Angles are given in grads, and the small offsets such as 89.9999 and BelnoDexLimitation keep
        /// presets just inside the pitch limits instead of exactly on an axis.
        /// </summary>
        public static CameraPerspective GetPerspective(EPredefinedPerspectives perspective)
        {
            switch (perspective)
            {
                case EPredefinedPerspectives.Home:
                    return new CameraPerspective { Pitch = UnitConverter.GradToRad(45.0), Yaw = UnitConverter.GradToRad(-44.9999) };
                case EPredefinedPerspectives.Front:
                    return new CameraPerspective { Pitch = UnitConverter.GradToRad(89.9999), Yaw = UnitConverter.GradToRad(-89.9999) };
                case EPredefinedPerspectives.Side:
                    return new CameraPerspective { Pitch = UnitConverter.GradToRad(89.9999), Yaw = UnitConverter.GradToRad(BelnoDexLimitation) };
                case EPredefinedPerspectives.Top:
                    return new CameraPerspective { Pitch = UnitConverter.GradToRad(BelnoDexLimitation), Yaw = UnitConverter.GradToRad(-89.9999) };
            }
            // Any enum value without a case ends up here.
            throw new ArgumentOutOfRangeException("perspective");
        }
    }
}
