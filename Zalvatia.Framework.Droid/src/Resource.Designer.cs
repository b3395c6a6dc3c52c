namespace Zalvatia.Framework.Droid
{
	/// <summary>
	/// Local Resource.designer.cs, just a subclass of generated Android Resource object, which provides commonly used IDs in this
	/// app that can be accessed easily.
	///
	/// <remarks>
	/// We cannot modify the generated Resource object so we expose it as a subclass here and it can be accessed as
	/// Resource.[type].[name.]
	///
	/// See: https://github.com/xamarin/xamarin-android/issues/1196
	/// </remarks>
	/// </summary>
	public class Resource : global::_Microsoft.Android.Resource.Designer.Resource { }
}
