/*
 * Gives every RecyclerView item the same spacing on all four sides, taken either as raw pixels or
 * from a dimension resource.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices
{
	public class RecyclerViewItemOffsetDecoration : RecyclerView.ItemDecoration {
		private int _itemOffset;

		public RecyclerViewItemOffsetDecoration (int itemOffset) {
			_itemOffset = itemOffset;
		}

		public RecyclerViewItemOffsetDecoration (Context context, int itemOffsetId) : 
		this (context.Resources.GetDimensionPixelSize (itemOffsetId)) {
		}

		public override void GetItemOffsets (Rect outRect, View view, RecyclerView parent, RecyclerView.State state) {
			base.GetItemOffsets (outRect, view, parent, state);
			// Replaces whatever the base call set, so neighbours end up twice the offset apart;
			// for example, 8 px gives 16 px between items.
			outRect.Set (_itemOffset, _itemOffset, _itemOffset, _itemOffset);
		}
	}
}
