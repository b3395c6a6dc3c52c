/*
 * Supplies the toolbar buttons for the draw settings page: a check-icon done button that runs the
 * page-done action, and a back button that activates the settings overview page. It also reports
 * GL-view use straight from the model.
 */
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.Settings.SketchAndDocument;
using System;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Draw
{
	public class PageSettingsDrawViewModel : PageSettingsDrawViewModelBase
	{
		#region Methods

		protected override ToolbarImageTextItemViewModel GetToolbarDoneButton(int position, string text)
		{
			return new ToolbarImageTextItemViewModel (position, text, Resource.Drawable.ic_check) {
				Action = PageDoneAction
			};
		}

		protected override ToolbarImageTextItemViewModel GetToolbarBackButton(int position, string text)
		{
			return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.ic_back)
			{
				Action = () => AppContext.TryActivatePage(typeof(PageJarvisSettingsOverviewModel), ActivationArgs.Empty, true)
			};
		}

		#endregion // Methods

		#region PageViewModelBase implementation

		public override bool ContainsGlView
		{
			// Not a constant: the value is read from the model on every access, so it follows
			// whatever ReturnOnGlView holds at that moment.
			get { return Model.ReturnOnGlView; }
		}

		#endregion // PageViewModelBase implementation
	}
}
