/*
 * Converts objects to and from JSON text through Newtonsoft.Json, and declares listener interfaces
 * for rotation and two-finger drag gestures.
 */
using Newtonsoft.Json;

#pragma warning disable IDE1006

namespace Telrenex.Api.ViewUtilities
{
    public static class SerializerHelper
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// The caller's type argument chooses the type the JSON text is read into.
        /// </summary>
        public static TObject DeserializeObject<TObject>(string jsonString)
        {
            return JsonConvert.DeserializeObject<TObject>(jsonString);
        }
    }

    public interface IRotationGestureListener
    {
        void OnRotate(double angle);
    }

    public interface IDragGestureListener
    {
        void OnTwoFingerDrag(double deltaX, double deltaY);
    }
}
