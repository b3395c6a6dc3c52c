/*
 * Converts any object type to a string and back again.
 */
namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
	public interface ISerializer
	{
		string Serialize<TObject>(TObject objectToSerialize);
		TObject Deserialize<TObject>(string objectAsString);
	}
}
