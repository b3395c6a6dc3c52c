/*
 * Load gets a URL with a CustomSource and returns a bool, while LoadDone gets only the URL.
 */
namespace Telrenex.Api.Service
{
    public interface ICustomDataCallback
    {
        bool Load(string url, CustomSource data);
        void LoadDone(string url);
    }
}
