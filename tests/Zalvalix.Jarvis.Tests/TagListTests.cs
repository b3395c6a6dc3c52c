using System.Collections.Generic;
using System.Linq;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog;

namespace Zalvalix.Jarvis.Tests
{
	[Collection ("app")]
	public class TagListTests
	{
		/// <summary>The tag dialog's rows show each tag's own selection, so a tag left unselected is not shown ticked, and a
		/// tap on it ticks both the row and the tag.</summary>
		[Fact]
		public void TagRowsShowEachTagsOwnSelection ()
		{
			App.Start ();
			var tags = new List<TagItem> { new TagItem { Tag = "Kitchen", IsSelected = true }, new TagItem { Tag = "Hall" } };
			var list = new RecyclerView (Platform.CurrentActivity);
			list.SetLayoutManager (new LinearLayoutManager (Platform.CurrentActivity));
			list.SetAdapter (new DialogTagListItemAdapter (tags, () => { }));
			bool [] Shown () => Enumerable.Range (0, 2).Select (i => list.GetChildAt (i).FindViewById (Resource.Id.PopupTagListItemContainer).Selected).ToArray ();

			Assert.Equal (new [] { true, false }, Shown ());
			list.GetChildAt (1).PerformClick ();
			Assert.True (tags [1].IsSelected);
			Assert.Equal (new [] { true, true }, Shown ());
		}
	}
}
