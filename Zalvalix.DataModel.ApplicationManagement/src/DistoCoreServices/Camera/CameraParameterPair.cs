/*
 * JSON-serializable pair of camera settings, Master and Slave. Newtonsoft.Json rebuilds it through
 * this single constructor, matching the master and slave parameters to the properties by name.
 */
using Newtonsoft.Json;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera
{
    [JsonObject]
    public class CameraParameterPair
    {
        public CameraParameterPair(CameraParameters master, CameraParameters slave)
        {
            Master = master;
            Slave = slave;
        }

        [JsonProperty]
        public CameraParameters Master { get; set; }

        [JsonProperty]
        public CameraParameters Slave { get; set; }
    }
}
