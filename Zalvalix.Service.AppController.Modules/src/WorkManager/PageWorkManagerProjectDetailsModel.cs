/*
 * Holds one work manager item's details for display and editing, with the item and caller type
 * taken from WorkManagerProjectArgs in OnActivate. Before such an activation _projectListItem is
 * null, so the detail properties must not be read. Most text properties read and write straight
 * through to the item's File, so edits change the in-memory file at once. SaveChanges then stamps
 * the current user and date and hands that file to the context. Size and the three counts come
 * only from a WorkManagerProjectListItem; for other item types the counts are empty and the size
 * reads "Not available".
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Localization;
using System;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerProjectDetailsModel : PageModel, IPageWorkManagerProjectDetailsModel
    {

        #region Data

        private readonly IWorkManagerContext _workManagerContext;
        private readonly INumberLocalization _numberLocalization;
        
        private WorkManagerListItem _projectListItem;
        private WorkManagerListType _callerType;
        /// <summary>
        /// Indexed by the power of 1024 that SizeSuffix computes: 0 is bytes, 1 KB, 2 MB, and so
        /// on.
        /// </summary>
        private readonly string[] SizeSuffixes = new string[] { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        #endregion // Data

        public PageWorkManagerProjectDetailsModel(IWorkManagerContext workManagerContext, INumberLocalization numberLocalization)
        {
            _numberLocalization = numberLocalization;
            _workManagerContext = workManagerContext;
        }
        public WorkManagerListItem Item { get { return _projectListItem; } }
        public WorkManagerProjectListItem ProjectItem
        {
            get
            {
                // Null for any item that is not a project list item, which the size and count
                // properties check before use.
                if (_projectListItem is WorkManagerProjectListItem)
                    return (WorkManagerProjectListItem)_projectListItem;
                else
                    return null;
            }
        }
        public WorkManagerListType CallerType { get { return _callerType; } }

        public bool ShowFileInformation
        {
            get
            {
                // File information is hidden only when the page was opened from the project list;
                // every other caller type shows it.
                if (CallerType == WorkManagerListType.ProjectList)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        public string ProjectName
        { get { return _projectListItem.Name; } }

        public string ProjectDescription
        {
            get { return _projectListItem.File.ProjectDescription; }
            set { _projectListItem.File.ProjectDescription = value; }
        }

        public string Adress
        {
            get { return _projectListItem.File.UserCompanyAdress; }
            set { _projectListItem.File.UserCompanyAdress = value; }
        }

        public string CompanyName
        {
            get { return _projectListItem.File.ClientCompanyName; }
            set { _projectListItem.File.ClientCompanyName = value; }
        }

        public string CompanyContact
        {
            get { return _projectListItem.File.ClientCompanyContact; }
            set { _projectListItem.File.ClientCompanyContact = value; }
        }

        public string CreatedDate 
        { get { return _numberLocalization.GetLocalizedDateTime(_projectListItem.CreatedTimeStamp); } }

        public string CreatedBy
        {
            get { return _projectListItem.File.CreatedBy; }
            set { _projectListItem.File.CreatedBy = value; }
        }

        public string LastModifiedDate
        {
            get { return _numberLocalization.GetLocalizedDateTime(_projectListItem.LastModified); }
        }

        public string LastModifiedBy
        {
            get { return _projectListItem.File.LastModifiedBy; }
            set { _projectListItem.File.LastModifiedBy = value; }
        }
     
        public string FileSize
        {
            get
            {
                double projectSize = 0;
                // Non-project items keep a size of 0, which SizeSuffix turns into "Not available".
                if(ProjectItem!=null)
                {
                    projectSize = ProjectItem.ProjectSize;
                }


                // ProjectSize is in KiB (SystemIo.FileSize); SizeSuffix reads bytes.
                string projectSizeInString = SizeSuffix(projectSize * 1024, 0);


                return projectSizeInString;
            }
        }
        public string SketchOnPhotoCount
        {
            get
            {
                if(ProjectItem!=null)
                {
                    return ProjectItem.NumberOfSketchOnPhoto.ToString();
                }
                else
                    return string.Empty;
            }
        }
        public string DocumentCount
        {
            get
            {
                if (ProjectItem != null)
                {
                    return ProjectItem.NumberOfDocuments.ToString();
                }
                else
                    return string.Empty;
            }
        }
        public string SceneCount
        {
            get
            {
                if (ProjectItem != null)
                {
                    return ProjectItem.NumberOfScenes.ToString();
                }
                else
                    return string.Empty;
            }
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            var modelArgs = args as WorkManagerProjectArgs;

            if (modelArgs != null)
            {
                // If the args are of another type, the item and caller type from the previous
                // activation stay in place.
                _projectListItem = modelArgs.ProjectItem;
                _callerType = modelArgs.CallerType;
            }
        }
        public void SaveChanges()
        {
            // The user and date are set before the save so that the stored file carries them.
            _projectListItem.File.LastModifiedBy = _workManagerContext.CurrentUserName;

            //update the modified date
            _projectListItem.File.UpdateLastModifiedDate();

            _workManagerContext.SaveDistoFile(_projectListItem.File);
        }
        /// <summary>
        /// Scales a byte count to the largest 1024-based unit, e.g. 1,536,000 bytes: log base 1024
        /// is about 2.05, so mag 2, 1,536,000 / 1,048,576 ≈ 1.46, which prints as "1 MB" with 0
        /// decimals.
        /// </summary>
        private string SizeSuffix(double value, int decimalPlaces = 0)
        {
            // Zero or negative sizes get fixed text instead of a number, which also keeps Math.Log
            // away from 0 and negative input.
            if (value <= 0)
            {
                return "Not available";
            }
            else
            {
                int mag = (int)Math.Log(value, 1024);

                // 1L << (mag * 10) == 2 ^ (10 * mag)
                // [i.e. the number of bytes in the unit corresponding to mag]
                decimal adjustedSize = (decimal)value / (1L << (mag * 10));

                // make adjustment when the value is large enough that
                // it would round up to 1000 or more
                if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
                {
                    // Example: 1,048,000 bytes gives mag 1 and 1023.44 KB, which rounds to 1023
                    // and reaches 1000, so it moves up to 0.9995 MB and prints as "1 MB".
                    mag += 1;
                    adjustedSize /= 1024;
                }
                // The "n" format uses the current culture's group and decimal separators, with
                // decimalPlaces digits after the point.
                return string.Format("{0:n" + decimalPlaces + "} {1}",
                                   adjustedSize,
                                   SizeSuffixes[mag]);
            }
        }
    }
}
