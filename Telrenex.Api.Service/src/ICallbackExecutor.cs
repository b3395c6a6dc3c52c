/*
 * Engine callbacks for queued JSON per composite, rendering, data requests and style lookups;
 * style results come back through out parameters.
 */
namespace Telrenex.Api.Service
{
    public interface ICallbackExecutor
    {
        void AddCallback(int compositeId, string json);
        void ExecuteCallback();
        void Render(int compositeId);
        bool RequestData(DataRequest request);
        void RequestDataDone();
        void GetStyleCallback(uint styleId, out string styleAsJson);
        bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId);
    }
}
