/*
 * Defines the measurement function modes, the onboarding step values and the controller contracts
 * for point-to-point measuring. IP2PController inherits IRelocation, so every controller exposes
 * relocation readiness alongside point, line and area measuring, secure-point stations, snapping
 * and undo. Callers drive a controller through button handlers and polar measurement results, and
 * observe it through events. Six of its eight events carry no data; snapping and relocation
 * completion carry P2PSnappingEventArgs and an AccuracyLevel.
 */
using System;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.P2P.Utils.Enums;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvatia.Framework.Logging;
using Zalvalix.Service.P2P.Relocation;

namespace Zalvalix.Service.P2P
{
    /// <summary>
    /// Point, Line and Area correspond to the three FunctionSelected flags of IP2PController;
    /// ReadOnly has no such flag here.
    /// </summary>
    public enum MeasurementFunction
    {
        Point,
        Line,
        Area,
        ReadOnly
    }

    public enum P2POnboardingState
    {
        /// <summary>
        /// The explicit values 0 to 2 fix the order of the onboarding steps, with Finished last.
        /// </summary>
        Onboarding0 = 0,
        Onboarding1 = 1,
        Finished = 2
    }

    public interface IRelocation
    {
        bool CanDoRelocation { get; }

        bool SecurePointFunctionSelected { get; }

        bool RelocationFunctionSelected { get; }

        bool IsSensorPositionDefined { get; }

        /// <summary>
        /// Callers that omit the argument pass true for resetState.
        /// </summary>
        void UpdateWithActiveSketch(bool resetState = true);
    }

    public interface IP2PController : IRelocation
    {
        bool PointFunctionSelected { get; }

        bool LineFunctionSelected { get; }

        bool AreaFunctionSelected { get; }

        bool LineCanFinish { get; }

        bool AreaCanFinish { get; }

        P2POnboardingState OnboardingState { get; }

        bool ShouldShowOnboardings { get; set; }

        bool IsEmpty { get; }

        bool P2PSnappingEnabled { get; set; }

        P2PDrawController DrawController { get; }

        //Secure point
        bool CanDoSecureLocation { get; }
        bool SecurePointCanFinish { get; }
        int CurrentMeasuredSecurePointCount { get; }

        int CurrentMeasuredRelocationPointCount { get; }

        bool CanUndoRelocation { get; }

        bool CanUndoSecureStation { get; }

        event EventHandler FunctionChanged;

        event EventHandler DataChanged;

        event EventHandler<P2PSnappingEventArgs> PointToSnapFound;

        event EventHandler HorizontalAxesDefined;

        event EventHandler<AccuracyLevel> RelocationFinished;

        event EventHandler SecureStationFinished;

        event EventHandler VerifyUndoSecurePoints;

        event EventHandler StartLeveling;

        /// <summary>
        /// Callers that omit the argument pass false for keepController.
        /// </summary>
        void Done(bool keepController = false);

        void CreateCoordinatorConverter(SketchType sketchType);

        P2PBuilder CreateDefaultBuilder();

        void DontSnapping(P2PSnappingEventArgs eventArgs);

        Sketch GetSketch();

        void HandleAreaButton();

        void HandleLineButton();

        void HandleP2PSketchPointForSnapping(SketchPoint sketchPoint, bool closeCurrentBuilder, bool addPoint);

        /// <summary>
        /// The bool selects whether to snap; DontSnapping is a separate entry point that takes the
        /// same event args.
        /// </summary>
        void HandleP2PSnapping(P2PSnappingEventArgs eventArgs, bool shouldSnapping);

        void HandlePointButton();

        void HandlePolarMeasurement(MeasurePolarResult result);

        void Restart();

        void SaveMeasurementsToSketch();

        /// <summary>
        /// forceUndoSecurePoints defaults to false; UndoSecurePoints is also exposed as its own
        /// call.
        /// </summary>
        void Undo(bool forceUndoSecurePoints = false);

        void UndoSecurePoints();

        void CancelRelocation();

        /// <summary>
        /// Callers that omit the argument pass true for doLeveling.
        /// </summary>
        void StartRelocation(bool doLeveling = true);

        void StartSecureLocation();

        /// <summary>
        /// The returned bool tells the caller whether the current function was finished by this
        /// call.
        /// </summary>
        bool FinishFunctionIfPossible();

        bool IsMeasured(SketchPoint securePointSketchPoint);

        bool IsCurrentRelocationPoint(SketchPoint securePointSketchPoint);

        void HandleSecurePointButton();

        void FinalizeRelocation();
    }
}
