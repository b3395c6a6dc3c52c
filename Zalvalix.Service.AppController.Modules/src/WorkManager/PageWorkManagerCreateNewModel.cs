/*
 * Supports the page that creates a new project. Each activation resets the chosen date to
 * DateTime.MinValue and sets the capture flag from the type of the activation arguments.
 * CreateProject asks the shared context for a new project, tags it with a scene counter and saves
 * it through the same context.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using System;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageWorkManagerCreateNewModel : PageModel
    {
        private readonly WorkManagerContext _workManagerContext;
        private DateTime _chosenDate;
        private bool _isLantatecCapture;

        public PageWorkManagerCreateNewModel(WorkManagerContext wmContext)
        {
            _workManagerContext = wmContext;
        }

        public DateTime ChosenDate
        {
            get
            {
                return _chosenDate;
            }
            set
            {
                _chosenDate = value;
            }
        }

        public bool IsLantatecCapture
        {
            get
            {
                return _isLantatecCapture;
            }
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // MinValue marks that no date has been chosen in this activation; a date set earlier
            // does not carry over.
            _chosenDate = DateTime.MinValue;

            var lantatecCaptureArgs = args as LantatecCaptureArgs;
            // The flag is true only when the arguments are of type LantatecCaptureArgs; it is
            // false for any other arguments, including null.
            if (lantatecCaptureArgs != null)
            {
                _isLantatecCapture = true;
            }
            else
            {
                _isLantatecCapture = false;
            }
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            base.OnDeactivate(newModule, newPage);
        }
    
        /// <summary>
        /// Creates and saves a new project.
        /// </summary>
        /// <param name="name">The project name.</param>
        public void CreateProject(string name)
        {
            WorkManagerListItem workManagerListItem = _workManagerContext.CreateProject(name);
            // The counter is written before the save below, so it is stored in the same save as
            // the new project.
            workManagerListItem.File.SetMetaData("LantatecSceneCounter", "1");
            _workManagerContext.SaveDistoFile(workManagerListItem.File);
        }
    }
}
