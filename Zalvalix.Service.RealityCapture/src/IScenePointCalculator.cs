/*
 * Contract for turning a drawing point into a picture point, with a calculation state, a
 * completion flag, a blocking wait and an event for calculation changes.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture.Drawing;

namespace Zalvalix.Service.RealityCapture
{
    public interface IScenePointCalculator
    {
        event EventHandler CalculationChanged;

        EPointCalculation State { get; }
        bool IsComplete { get; }
        PicturePoint Calculate(DrawingScenePoint point);
        void WaitForCompletion();
    }
}
