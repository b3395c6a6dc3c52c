/*
 * Engine interface covering version, initialisation from JSON and Destroy, then composites created
 * and destroyed by integer id. Each composite gets window and clip rectangles, rendering, input
 * events and JSON commands. Execute returns its output JSON through an out parameter. Callback and
 * custom-source receivers have matching register and unregister methods, and render-thread changes
 * are handled by two separate calls.
 */
namespace Telrenex.Api.Service
{
    public interface ITelrenex
    {
        int GetVersion();
        void RegisterCustomSource(string name, string protocol);
        void Initialize(string json);
        bool Destroy();
        bool Render(int compositeId);
        void InputEvent(int id, EInputType type, float screenX, float screenY, float x, float y, float value);
        bool SetCompositeWindow(int compositeId, int x, int y, int width, int height);
        bool SetCompositeClipWindow(int compositeId, int x, int y, int width, int height);
        int CreateComposite();
        bool DestroyComposite(int compositeId);                
        bool Execute(int compositeId, string json, bool stopAtFirstSuccess, out string jsonOut);
        void RegisterCallbackReceiver(ICallbackExecutor callbackExecutor);
        void UnRegisterCallbackReceiver(ICallbackExecutor callbackExecutor);
        void RegisterCustomSourceCallback(ICustomDataCallback customDataCallback);
        void UnRegisterCustomSourceCallback(ICustomDataCallback customDataCallback);
        void SetLogLevel(ETelrenexLogLevel level);
        void PrepareRenderThreadChange();
        void HandleRenderTreadChanged();
        bool IsInitialized { get; }
    }
}
