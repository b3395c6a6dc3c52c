using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    /// <summary>
    /// Walks the user through the point conflicts of a scene, frame by frame, one matched point
    /// at a time.
    /// </summary>
    public interface IConflictController
    {
        event EventHandler ImageIndexChanged;

        event EventHandler PositionChanged;

        int FrameIndex { get; }

        StereoViewPoint MatchedViewPoint { get; }

        PicturePoint MatchedPoint { get; }

        PicturePoint FixedPoint { get; }

        bool AllConflictsSolved { get; }

        List<HandledConflict> ResolvedConflicts { get; }

        SceneLineImageIntersections Intersections { get; }

        PicturePoint EpiPolarLineEndPoint { get; }

        PicturePoint EpiPolarLineStartPoint { get; }

        bool IsLastConflict { get; }

        bool HasMultipleFrames { get; }

        void NextFrame();

        void Done(PicturePoint position);
    }
}
