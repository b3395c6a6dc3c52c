// Stand-in for Java.Lang.Object.ToArray<T>() of Mono.Android: the elements of the Java array behind this peer's
// handle (Zalvatia.Framework.Droid DeviceInfoHelper reads the camera capabilities this way), through the stand-in's JNIEnv array table.
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object
	{
		public T [] ToArray<T> () => JNIEnv.GetArray<T> (Handle);
	}
}
