/*
 * Loads the app configuration once from a JSON file embedded as a manifest resource in this
 * assembly, and exposes it through a single instance that is created lazily. The first read of
 * AppConfig runs the private constructor, which reads the whole resource into a string and
 * deserializes it into ConfigData. Later reads return the same instance and the same data.
 */
using Zalvalix.Service.Http;
using System.IO;
using System.Reflection;

namespace Zalvalix.Jarvis.Shared.Configuration
{

    public class AppConfigManager
    {

        private static AppConfigManager _instance;
        private AppConfigurationData _configData;
        private const string NameSpace = "Zalvalix.Jarvis.App.Droid";
        private const string AppConfigFile = "appConfig.json";

        public AppConfigurationData ConfigData => _configData;

        private AppConfigManager()
        {
            JsonContentConverter converter = new JsonContentConverter();

            // The resource name is the namespace constant and the file name joined with a dot. If
            // no resource has that name, the stream is null and the StreamReader constructor
            // throws.
            using (StreamReader streamReader = new StreamReader(typeof(AppConfigManager).GetTypeInfo().Assembly.GetManifestResourceStream(NameSpace + "." + AppConfigFile)))
            {
                string jsonResource = streamReader.ReadToEnd();
                _configData = converter.DeserializeAsync<AppConfigurationData>(jsonResource);
            }
        }

        public static AppConfigManager AppConfig
        {
            get {
                if (_instance == null)
                {
                    _instance = new AppConfigManager();
                }

                return _instance;
            }
        }
    }
}
