/*
 * Base page model whose lifecycle hooks only log. Its helpers raise events that carry user
 * information or a zip file request. Subclasses override the hooks as needed. The notify and zip
 * helpers do nothing when no handler is subscribed.
 */
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class PageModel : IPageModel
    {
        public event EventHandler<UserInfoEventArgs> UserInfoOccured;
        public event EventHandler<ZipFileArgs> ZipFileRequest;

        /// <summary>
        /// Shared default instance.
        /// </summary>
        public static readonly PageModel Empty = new PageModel();

        protected ILogger Logger;

        public PageModel()
        {
            // Uses the runtime type, so subclasses log under their own names.
            Logger = LogManager.GetLogger(GetType());
        }

        public virtual void OnModuleActivate()
        {
            Logger.Info("On module activate");
        }

        public virtual void OnModuleDeactivate()
        {
            Logger.Info("On module deactivate");
        }

        public virtual void OnActivate(ActivationArgs args)
        {
            Logger.Info("On page model activate");
        }

        /// <summary>
        /// By default every activation is added to the back stack; subclasses return false to skip
        /// it.
        /// </summary>
        public virtual bool ShouldAddToBackStack(ActivationArgs args)
        {
            return true;
        }

        public virtual void OnDeactivate(Type newModule, Type newPage)
        {
            Logger.Info("On page model deactivate");
        }

        public void NotifyLocalizedUserInfo(string textId)
        {
            // The textId overloads pass true as the boolean argument, while NotifyUserInfo(string)
            // passes false. The export variant also passes a second true.
            NotifyUserInfo(new UserInfoEventArgs(textId, true));
        }

        public void NotifyLocalizedUserInfo(string textId, string message)
        {
            NotifyUserInfo(new UserInfoEventArgs(textId, message, true));
        }

        public void NotifyUserInfoForExport(string textId, string fullPath)
        {
            NotifyUserInfo(new UserInfoEventArgs(textId, fullPath, true, true));
        }

        public void NotifyUserInfo(String message)
        {
            NotifyUserInfo(new UserInfoEventArgs(message, false));
        }

        public void NotifyUserInfo(UserInfoEventArgs args)
        {
            if (UserInfoOccured != null)
            {
                UserInfoOccured(this, args);
            }
        }

        public void CreateZip(ZipFileArgs args)
        {
            if(ZipFileRequest != null)
            {
                ZipFileRequest(this, args);
            }
        }

        public int GetErrorCode(Exception exception)
        {
            // A null exception or any other exception type yields 0, so a result of 0 cannot tell
            // those cases apart from a library status of 0.
            var distoException = exception as DistoCoreException;
            if (distoException != null)
            {
                return distoException.DistoStatus;
            }
            else
            {
                return 0;
            }
        }

        public virtual void OnReload(ActivationArgs args)
        {
            Logger.Info("On page model reload");
        }
    }
}
