using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using AndroidStandIn;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog;
using Zalvalix.Jarvis.App.Droid.Controls.SideMenu;
using Zalvalix.Jarvis.Shared.Controls.SideMenu;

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

		/// <summary>A side menu row that the list takes back for the same entry runs the entry once per tap.</summary>
		[Fact]
		public void RecycledMenuRowRunsItsEntryOnce ()
		{
			App.Start ();
			int runs = 0;
			var adapter = new MenuItemAdapter (new List<MenuItem> { new MenuItem { TextId = "Home", Action = () => runs++ } });
			var list = new ListView (Platform.CurrentActivity) { Adapter = adapter };
			adapter.NotifyDataSetChanged ();
			list.PerformItemClick (list.GetChildAt (0), 0, 0);
			Assert.Equal (1, runs);
		}
	}
}
