/*
 * Declares the project details page around one WorkManagerListItem. The project name, dates, file
 * size and counts are read-only strings, while the description, address, company and author fields
 * can be set. SaveChanges is the only method.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    /// <summary>
    /// The project details page: the project's facts and the fields the user may edit.
    /// </summary>
    public interface IPageWorkManagerProjectDetailsModel : IPageModel
    {
        WorkManagerListItem Item { get; }

        WorkManagerListType CallerType { get; }

        string ProjectName { get; }

        string ProjectDescription { get; set; }

        string Adress { get; set; }

        string CompanyName { get; set; }

        string CompanyContact { get; set; }

        string CreatedDate { get; }

        /// <summary>
        /// The author names can be set, but CreatedDate and LastModifiedDate cannot.
        /// </summary>
        string CreatedBy { get; set; }

        string LastModifiedDate { get; }

        string LastModifiedBy { get; set; }

        string FileSize { get; }

        /// <summary>
        /// The counts and FileSize are strings, not numbers.
        /// </summary>
        string SketchOnPhotoCount { get; }

        string DocumentCount { get; }

        void SaveChanges();
    }
}
