/*
 * Backs the Help page. It locks the page to portrait, takes the video list from the app
 * configuration, and builds a toolbar with a back-to-home button and a title on the left. A
 * contact button is added on the right only when the configuration makes email visible, and it
 * triggers ReviewHelper.NotifyFeedbackRequested.
 */
using System;
using System.Collections.Generic;

using Zalvalix.DataModel.ApplicationManagement.Module.Help;

using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;

using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;

using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;


namespace Zalvalix.Jarvis.Shared.Modules.Help
{
	public class PageHelpOverviewViewModelBase : PageViewModel<PageHelpOverviewModel>
	{
		public List<VideoInfo> Videos { get; set; }

		public PageHelpOverviewViewModelBase()
        {
			PageOrientation = DeviceOrientation.Portrait;

			Videos = new List<VideoInfo>();

			Videos = AppConfigManager.AppConfig.ConfigData.HelpInfo;

			var toolbarViewModel = new ToolbarViewModel();
            toolbarViewModel.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.home", GetBackIcon())
            {
                Action = ShowHome
            });

            toolbarViewModel.AddLeftItem(new ToolbarTextItemViewModelBase(1, "menu.help"));

			AddContactsToolbarItem(toolbarViewModel);

			Toolbar.SetViewModel(toolbarViewModel);
		}

		/// <summary>
		/// Public so the view can resolve image names to resource ids through the page's
		/// GetImageId.
		/// </summary>
		public int GetImage(string imageName)
		{
			return GetImageId(imageName);
		}

		private void ShowHome()
		{
			AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ActivationArgs.Empty);
		}

		private int GetBackIcon()
		{
			return GetImageId("ic_left");
		}

		private void AddContactsToolbarItem(ToolbarViewModel toolbar)
		{
			// The flag is read once, when the page is built; this page does not add or remove the
			// item later.
			if (AppConfigManager.AppConfig.ConfigData.IsEmailVisible)
			{
				toolbar.AddRightItem(new ToolbarImageFullTextItemViewModel(1, "help.contact_us", GetImageId("help_contact_us"))
				{
					Action = ReviewHelper.NotifyFeedbackRequested
				});
			}
		}		
	}
}
