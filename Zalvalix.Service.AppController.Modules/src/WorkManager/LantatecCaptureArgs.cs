/*
 * Marks activation arguments for the capture flow of project creation.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class LantatecCaptureArgs : ActivationArgs {}
}
