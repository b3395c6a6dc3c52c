/*
 * Maps an integer status to a code string, a description and an error source.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public interface IDistoStatus
    {
        string GetDistoStatusCode(int distoStatus);

        string GetDistoStatusDescription(int distoStatus);

        ErrorSource GetErrorSource(int status);
    }
}
