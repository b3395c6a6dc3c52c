using System;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview.Categories
{
    /// <summary>
    /// One category tile of the work manager overview: its title, its image and what a tap does.
    /// </summary>
    public class WorkManagerCategoryTile
    {
        public string Text { get; set; }
        public int ImageResource { get; set; }
        public Action Action { get; set; }
    }
}
