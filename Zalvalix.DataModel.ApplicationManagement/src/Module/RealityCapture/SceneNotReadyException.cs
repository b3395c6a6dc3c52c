/*
 * Exception with a fixed message for when no scene with at least one frame is loaded.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class SceneNotReadyException : Exception
    {
        public SceneNotReadyException()
            : base("No scene with at least 1 frame loaded")
        {
        }
    }
}
