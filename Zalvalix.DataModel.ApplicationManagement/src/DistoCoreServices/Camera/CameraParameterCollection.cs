/*
 * Keeps an ordered list of left/right camera parameter pairs and converts it to and from JSON with
 * Newtonsoft.Json, using the metadata key CameraParameters. The four-number Add overload stores
 * the left values as Master and the right values as Slave. Deserialize parses before it clears, so
 * a parse exception leaves the current items in place. On success the list is replaced rather than
 * appended to.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera
{
    public class CameraParameterCollection
    {
        public const string MetaDataKey = "CameraParameters";
        private readonly List<CameraParameterPair> _parameters;

        public CameraParameterCollection()
        {
            _parameters = new List<CameraParameterPair>();
        }

        public void Add(long expTimeLeft, long isoLeft, long expTimeRight, long isoRight)
        {
            Add(new CameraParameters {ExposureTime = expTimeLeft, IsoValue = isoLeft},
                new CameraParameters {ExposureTime = expTimeRight, IsoValue = isoRight});
        }

        public void Add(CameraParameters left, CameraParameters right)
        {
            _parameters.Add(new CameraParameterPair(left, right));
        }

        public int ItemCount
        {
            get {return _parameters.Count;}
        }

        public CameraParameterPair Get(int index)
        {
            // An index outside 0 to ItemCount-1 throws ArgumentOutOfRangeException. The stored
            // pair itself is returned, so changes to it change the collection.
            return _parameters[index];
        }

        private List<CameraParameterPair> GetList()
        {
            return _parameters;
        }

        public void Remove(int index)
        {
            _parameters.RemoveAt(index);
        }

        public void Clear()
        {
            _parameters.Clear();
        }

        public string Serialize()
        {
            var stringWriter = new StringWriter();
            var serializer = JsonSerializer.Create();
            // Writes a JSON array where each element has Master and Slave objects, each holding
            // ExposureTime and IsoValue.
            serializer.Serialize(stringWriter, GetList());
            return stringWriter.ToString();
        }

        public void Deserialize(string serializedData)
        {
            var reader = new StringReader(serializedData);
            var jsonReader = new JsonTextReader(reader);
            var deSerializer = JsonSerializer.Create();
            var parameters = deSerializer.Deserialize<List<CameraParameterPair>>(jsonReader);
            Clear();
            // A JSON text of null yields a null list, so this loop throws NullReferenceException
            // after Clear has already emptied the collection.
            foreach (var parameter in parameters)
            {
                _parameters.Add(parameter);
            }
        }
    }
}
