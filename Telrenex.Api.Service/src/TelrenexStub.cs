/*
 * Implements ITelrenex with methods that keep no state and do no work.
 * TelrenexService.CreateInstance accepts any ITelrenex, so this class can sit behind it, and every
 * call the service forwards returns at once. Registrations, input events, log levels and
 * render-thread notices are dropped, and each query answers with a constant.
 */
using System;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service
{
    /// <summary>
    /// No-op ITelrenex: every call succeeds, CreateComposite always returns 0 and IsInitialized stays
    /// false.
    /// </summary>
    public class TelrenexStub : ITelrenex
    {
        public int GetVersion()
        {
            return 0;
        }

        public void RegisterCustomSource(string name, string protocol)
        {
        }

        /// <summary>
        /// The JSON that TelrenexService.Initialize serializes from its Configuration is discarded
        /// here.
        /// </summary>
        public void Initialize(string json)
        {
        }

        /// <summary>
        /// Returning true lets TelrenexService.DestroyInstance destroy and then clear its instance
        /// just as it would with a working library.
        /// </summary>
        public bool Destroy()
        {
            return true;
        }

        public bool Render(int compositeId)
        {
            return true;
        }

        public void InputEvent(int id, EInputType type, float screenX, float screenY, float x, float y, float value)
        {
        }

        public bool SetCompositeWindow(int compositeId, int x, int y, int width, int height)
        {
            return true;
        }

        public bool SetCompositeClipWindow(int compositeId, int x, int y, int width, int height)
        {
            return true;
        }

        /// <summary>
        /// The same id 0 on every call means TelrenexService lists it once. Because
        /// DestroyComposite below returns true, DestroyAllComposites then removes it and leaves the
        /// service's list empty.
        /// </summary>
        public int CreateComposite()
        {
            return 0;
        }

        public bool DestroyComposite(int compositeId)
        {
            return true;
        }

        public bool Execute(int compositeId, string json, bool stopAtFirstSuccess, out string jsonOut)
        {
            // With empty output, GetPosition ends up in its invalid (NaN) fallback.
            jsonOut = String.Empty;
            return true;
        }

        public void RegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            

        }

        public void UnRegisterCallbackReceiver(ICallbackExecutor callbackExecutor)
        {
            
        }

        public void RegisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            
        }

        public void UnRegisterCustomSourceCallback(ICustomDataCallback customDataCallback)
        {
            
        }

        public void SetLogLevel(ETelrenexLogLevel level)
        {
            
        }

        public void PrepareRenderThreadChange()
        {
            
        }

        public void HandleRenderTreadChanged()
        {
            
        }

        public bool IsInitialized => false;
    }
}
