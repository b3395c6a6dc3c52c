/*
 * Handles touches on a recycler of readings. On the down event it records the start point and the
 * value and text view of the item under the finger. On an up event over an item, it reports that
 * value through the callback. Once a move leaves a square of DragOffset pixels around the start,
 * it starts a platform drag carrying the value. It returns true for every event.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Controls;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
	public class InterceptTouchListener : Java.Lang.Object, View.IOnTouchListener
	{
		const int DragOffset = 50;

		private float startX, startY;

		/// <summary>
		/// Reset to NaN on each down event, so a gesture that starts between items carries NaN.
		/// </summary>
		private double measurement = double.NaN;

		private TextView currentDraggedView;

		private Action<double> _onMeasurementClick;

		private readonly List<double> _measurementsList;

		public InterceptTouchListener(Action<double> onMeasurementClick, List<double> measurementsList)
		{
			_onMeasurementClick = onMeasurementClick;
			_measurementsList = measurementsList;
		}

		public bool OnTouch(View recycler, MotionEvent e)
		{
			RecyclerView recyclerView = (RecyclerView)recycler;
			var clickedView = recyclerView.FindChildViewUnder(e.GetX(), e.GetY());

			// The reading is taken on the down event from the item under it, so a tap or drag uses
			// the item the gesture started on.
			if (e.Action == MotionEventActions.Down)
			{
				measurement = double.NaN;
			}

			if (clickedView != null && e.Action == MotionEventActions.Down)
			{
				var viewHolder = recyclerView.GetChildViewHolder(clickedView) as MeasureContainerAdapter.MeasureContainerViewHolder;

				if (viewHolder != null)
				{
					measurement = viewHolder.MeasurementValue;
				}
			}

			switch (e.Action)
			{
				case MotionEventActions.Down:
					startX = e.GetX();
					startY = e.GetY();
					currentDraggedView = null;

					if (clickedView != null)
					{
						currentDraggedView =  clickedView.FindViewById<TextView>(Resource.Id.container_item_view);
						// Builds the cache that MeasurmentDragShadowBuilder draws from and then
						// destroys.
						currentDraggedView?.BuildDrawingCache();

					}

					break;
				case MotionEventActions.Up:
					// Up is reported only when it lands over an item, and the value is still the
					// one captured on down.
					if (clickedView != null)
					{
						_onMeasurementClick?.Invoke(measurement);
					}

					break;
				case MotionEventActions.Move:
					// Example: after a down at x=100, a drag starts once a move reaches x>150 or
					// x<50, or y leaves the same ±50 band.
					if (e.GetX() > startX + DragOffset || e.GetX() < startX - DragOffset 
						|| e.GetY() < startY - DragOffset || e.GetY() > startY + DragOffset)
					{
						if (currentDraggedView != null)
						{
							Intent intent = new Intent();
							intent.PutExtra(HorizontalMeasureContainer.MeasurementData, measurement);
							ClipData dragData = ClipData.NewIntent(HorizontalMeasureContainer.MeasureClipData, intent);
							MeasurmentDragShadowBuilder myShadow = new MeasurmentDragShadowBuilder(currentDraggedView);

							if ((int)Build.VERSION.SdkInt < 24)
							{
								currentDraggedView.StartDrag(dragData, myShadow, null, 0);
							}
							else
							{
								currentDraggedView.StartDragAndDrop(dragData, myShadow, null, 0);
							}
						}
					}

					break;
			}

			return true;
		}
	}
}
