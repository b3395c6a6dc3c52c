using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Export.Items;

namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// Evautes the exportrequest. 
    /// </summary>
    public class ExportEvaluator
    {
        /// <summary>
        /// Based on the calculated export time and UserSettings a corresponding dialog is displayed.
        /// </summary>
        public EventHandler<ExportInfoDialogEventArgs> DisplayExportInfo;

        /// <summary>
        /// Limit time parameter for showing an info dialog for userconfirmation.
        /// </summary>
        public const int UserConfirmationLimitMs = 180000;

        /// <summary>
        /// Reference for the userinfoservice
        /// </summary>
        private IUserInfoService _userInfoService;

        /// <summary>
        /// Settings with userinfo.
        /// </summary>
        private ISettingsService _settings;

        /// <summary>
        /// Export action.
        /// </summary>
        private Action _exportAction;

        /// <summary>
        /// Items for export.
        /// </summary>
        private IList<IExportItem> _exportItems;

        /// <summary>
        /// Ctor of ExportEvaluator.
        /// </summary>
        /// <param name="userInfoService">Userinfo service.</param>
        /// <param name="settings">Settings.</param>
        public ExportEvaluator(IUserInfoService userInfoService, ISettingsService settings)
        {
            _userInfoService = userInfoService;
            _settings = settings;
        }

        /// <summary>
        /// Evaulates the export based on UserOptions and displays or delegates it accordingly.
        /// </summary>
        /// <param name="items">Container that should be exported.</param>
        /// <param name="exportAction">The actual export action.</param>
        public void EvaluateExport(IList<IExportItem> items, Action exportAction)
        {
            _exportAction = exportAction;
            _exportItems = items;

            // When user settings lack user info, ReEvaluateExport is passed as the dialog's yes
            // action, so confirming the dialog runs this same check again instead of exporting
            // straight away.
            EvaluateUsersettings(GetUserConfirmationAndExport, ReEvaluateExport);
        }

        /// <summary>
        /// Reevaluate the export based on user options.
        /// </summary>
        private void ReEvaluateExport()
        {
            // This runs again after the user has answered the user info dialog. The export only
            // goes ahead once the settings report user info, so the dialog is raised again for as
            // long as they do not.
            EvaluateUsersettings(GetUserConfirmationAndExport, ReEvaluateExport);
        }

        /// <summary>
        /// Displays user confirmation dialog based on limit time and export duration for the exportitems.
        /// </summary>
        private void GetUserConfirmationAndExport()
        {
            // The estimate is compared against 180000 ms, which is three minutes. Exports longer
            // than that wait for confirmation, and only the dialog's yes action starts them.
            if (CalculateTotalExportTime(_exportItems) > UserConfirmationLimitMs)
            {
                NotifyExportConfirmationDialog(_exportAction);
            }
            else
            {
                _exportAction.Invoke();
            }
        }

        /// <summary>
        /// Displays a userinfo dialog based on user settings, according to the evaulated action.
        /// </summary>
        /// <param name="exportAction">Export action that should be invoked when userinfo is available.</param>
        /// <param name="currentUserAction">This function may be called again to make a new reqeust for the same export.</param>
        private void EvaluateUsersettings(Action exportAction, Action currentUserAction)
        {
            // User info from the settings is copied into the files before the export action runs.
            // This keeps an exported file from going out without user info when the settings hold
            // it.
            if (IsUserSettingsAvailable)
            {
                UpdateFileUserInfoIfEmpty(_exportItems);
                exportAction.Invoke();
            }
            else
            {
                // The arguments are passed on in swapped order: the export action becomes the
                // dialog's no action and the re-evaluation becomes its yes action.
                NotifyDisplayUserInfoDialog(exportAction, currentUserAction);
            }
        }

        /// <summary>
        /// Copies user info from settings to exportitems without userinfo.
        /// </summary>
        /// <param name="items">Export items.</param>
        private void UpdateFileUserInfoIfEmpty(IList<IExportItem> items)
        {
            foreach (var item in items)
            {
                // Items with no file are skipped here. DistoExportItem always has a null File, so
                // it is never touched.
                if (item != null && item.File != null)
                {
                    var file = item.File;
                    if (!IsUserInfoAvailable(file))
                    {
                        CopyUserDataToFile(file);
                    }
                }
            }
        }

        // Checks userinfo in file.
        public bool IsUserInfoAvailable(DistoFile file)
        {
            return _userInfoService.IsUserInfoAvailable(file);
        }

        // Checks if settings contain any userinfo.
        public bool IsUserSettingsAvailable { get { return _settings.UserInfoAvailable; } }

        // Copies userinfo from settings to file.
        public void CopyUserDataToFile(DistoFile file)
        {
            _userInfoService.CopyUserDataToFile(file);
            // The file is saved right after the copy, so the copied user info is persisted and not
            // only held in memory.
            _userInfoService.SaveDistoFile(file);
        }

        /// <summary>
        /// Calculates a rough estimation in milliseconds to export the given items.
        /// </summary>
        /// <param name="items">Items to be exported.</param>
        /// <returns>Estimated time in millissceonds for export.</returns>
        public int CalculateTotalExportTime(IList<IExportItem> items)
        {
            int totalTime = 0;

            foreach (var item in items)
            {
                // A DistoExportItem has no file, so it is charged a fixed duration instead of a
                // per-file estimate.
                if (item is DistoExportItem)
                {
                    // There is just one Disto view export item in a container
                    totalTime += ExportTimeCalculator.CalcExportDuration(0, 1);
                }
                else
                {
                    // item.File is not checked for null here, unlike in UpdateFileUserInfoIfEmpty.
                    totalTime += ExportTimeCalculator.CalcPdfExportTimeMs(item.File);
                }
            }

            return totalTime;
        }

        /// <summary>
        /// Notifies user about export confirmation display needed.
        /// </summary>
        /// <param name="yesAction">Action to invoke when user confirmes with yes.</param>
        private void NotifyExportConfirmationDialog(Action yesAction)
        {
            // The substitution is the limit itself, not the estimate. With 180000 ms the dialog
            // always shows "3" minutes, whatever the real estimate is.
            NotifyDisplayExportInfo(new ExportInfoDialogEventArgs(ExportInfoDialogType.ExportConfirmation,
                yesAction, GetMinutes(UserConfirmationLimitMs)));
        }

        /// <summary>
        /// Notifies user about userinfo needed.
        /// </summary>
        /// <param name="noAction">Action to invoke when user wants to abort.</param>
        /// <param name="yesAction">Action to invoke when user wants to cont. export.</param>
        private void NotifyDisplayUserInfoDialog(Action noAction, Action yesAction)
        {
            // The constructor takes (type, yes, no), so yesAction is the yes action and noAction
            // is the no action.
            NotifyDisplayExportInfo(new ExportInfoDialogEventArgs(ExportInfoDialogType.UpdateUserInfo, yesAction, noAction));
        }

        /// <summary>
        /// Notifies the actual display of an export info dialog event.
        /// </summary>
        /// <param name="args">Parameters for displaying the export dialog.</param>
        private void NotifyDisplayExportInfo(ExportInfoDialogEventArgs args)
        {
            DisplayExportInfo?.Invoke(this, args);
        }

        /// <summary>
        /// Converts rounded minutes which will harmonize the conversion between calculations.
        /// </summary>
        /// <param name="mS">Value in milliseconds to be converted.</param>
        /// <returns>Converted minutes (0-9) as string.</returns>
        public static string GetMinutes(double mS)
        {
            double d = mS / 60000;
            return Math.Ceiling(d).ToString("####");
        }
    }

    /// <summary>
    /// Defines the type of info dialog that should be displayed in UI.
    /// </summary>
    public class ExportInfoDialogEventArgs
    {
        /// <summary>
        /// Dialog type to be displayed.
        /// </summary>
        public ExportInfoDialogType Type { get; }

        /// <summary>
        /// Action to be invoked when user confirms with YES.
        /// </summary>
        public Action YesAction { get; }

        /// <summary>
        /// Action to be invoked when user is aborting.
        /// </summary>
        public Action NoAction { get; }

        /// <summary>
        /// Substitution parameter to insert into info label text.
        /// </summary>
        public string Substitution { get; }

        /// <summary>
        /// Ctor with only Export Type to display.
        /// </summary>
        /// <param name="type">Type to display in dialog.</param>
        public ExportInfoDialogEventArgs(ExportInfoDialogType type)
        {
            // The actions default to no-ops, so a handler can invoke YesAction and NoAction
            // without a null check.
            Type = type;
            YesAction = () => { };
            NoAction = () => { };
        }

        /// <summary>
        /// Ctor with export type and yes action.
        /// </summary>
        /// <param name="type">Type to display in dialog.</param>
        /// <param name="yesAction">Action to be invoked when user confirms with YES.</param>
        public ExportInfoDialogEventArgs(ExportInfoDialogType type, Action yesAction)
        {
            Type = type;
            YesAction = yesAction;
            NoAction = () => {};
        }

        /// <summary>
        /// Ctor with export type, yes and no action.
        /// </summary>
        /// <param name="type">Type to display in dialog.</param>
        /// <param name="yesAction">Action to be invoked when user confirms with YES.</param>
        /// <param name="noAction">Action to be invoked when user is aborting.</param>
        public ExportInfoDialogEventArgs(ExportInfoDialogType type, Action yesAction, Action noAction)
        {
            Type = type;
            YesAction = yesAction;
            NoAction = noAction;
        }

        /// <summary>
        /// Ctor with export type, yes action and a substitution for inserting into the label text.
        /// </summary>
        /// <param name="type">Type to display in dialog.</param>
        /// <param name="yesAction">Action to be invoked when user confirms with YES.</param>
        /// <param name="substitution">Substitution that will be inserted to a label in the dialog.</param>
        public ExportInfoDialogEventArgs(ExportInfoDialogType type, Action yesAction, string substitution)
            : this(type, yesAction)
        {
            Substitution = substitution;
        }
    }
}
