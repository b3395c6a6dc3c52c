/*
 * Exposes the Android resource designer identifiers under this namespace, adding no members of its
 * own.
 */
namespace Zalvalix.TeighaLib.Wrapper;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
