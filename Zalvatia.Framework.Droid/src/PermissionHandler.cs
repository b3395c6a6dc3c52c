/*
 * Requests Android runtime permissions and blocks the calling thread until the user has answered.
 * CheckAndRequestPermissions drops the location permissions when GPS is unavailable, asks on the
 * UI thread for the ones not yet granted, and then waits on a ManualResetEvent. The activity must
 * pass its permission result to OnRequestPermissionsResult. That method releases the wait when
 * nothing was denied; otherwise it shows a dialog whose Settings button, Abort button or cancel
 * path releases it. After waking, the caller rechecks the real grants, so the return value
 * reflects the device state rather than which path released it. The activity, the event and the
 * ungranted list are kept in fields between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Zalvatia.Framework.Droid.Wrappers;
using Zalvatia.Framework.Logging;
using Resource = _Microsoft.Android.Resource.Designer.Resource;
using Uri = Android.Net.Uri;

namespace Zalvatia.Framework.Droid
{
	public class PermissionHandler
	{
		private static ILogger Logger = LogManager.GetLogger(typeof(PermissionHandler));

		private AppCompatActivity _activity;
		private ManualResetEvent _permissionRequest;
		private IList<String> _ungrantedPermissions;

		public event EventHandler DialogAbortPressed;

		/// <summary>
		/// The same code issues the request and recognises its result, so results for any other
		/// request code are ignored here.
		/// </summary>
		private const int RequiredPermissionRequest = 10;

		public void OnRequestPermissionsResult(Int32 requestCode, String[] permissions, Permission[] grantResults)
		{
			if (requestCode != RequiredPermissionRequest)
				return;

			// grantResults is read in step with permissions, index by index; an empty pair of
			// arrays yields an empty list and counts as all granted.
			var ungrantedPermissions = EvaluatePermissions(permissions, grantResults);
			if (ungrantedPermissions != null && ungrantedPermissions.Any())
			{
				DisplayErrorMessage(ungrantedPermissions);
				return;
			}

			// Releases the thread blocked in CheckAndRequestPermissions only when nothing was
			// denied; otherwise the error dialog releases it, by a button or when cancelled.
			_permissionRequest?.Set();
		}

		public Boolean CheckAndRequestPermissions(AppCompatActivity activity, IList<String> permissions)
		{
			_activity = activity;

			// Location permissions are filtered out first, so devices without GPS never get asked
			// for them and are never judged by them.
			permissions = AdjustPermissions(permissions);
			_ungrantedPermissions = GetUngrantedPermissions(_activity, permissions);

			// Everything is already granted, so the method returns at once without creating the
			// event or blocking.
			if (!_ungrantedPermissions.Any())
				return true;

			_permissionRequest = new ManualResetEvent(false);

			// The request is posted to the UI thread and this thread then blocks, so calling this
			// from the UI thread would leave the posted request unable to run.
			RequestPermission(_ungrantedPermissions);
			_permissionRequest.WaitOne();

			// The recheck is needed because Abort and Settings also release the wait; for example,
			// pressing Settings returns here before the user changes anything, so the missing
			// grants still make the result false.
			var ungrantedPermissions = GetUngrantedPermissions(_activity, permissions);
			return !ungrantedPermissions.Any();
		}

		/// <summary>
		/// Non-blocking variant that only reports whether every adjusted permission is granted; a
		/// null activity counts as not granted.
		/// </summary>
		public Boolean CheckPermissions(AppCompatActivity activity, IList<String> permissions)
		{
			if (activity == null)
			{
				return false;
			}

			permissions = AdjustPermissions(permissions);
			var ungrantedPermissions = GetUngrantedPermissions(activity, permissions);

			return !ungrantedPermissions.Any();
		}

		private void DisplayErrorMessage(IList<String> missingPermissions)
		{
			var alert = new AlertDialog
				.Builder(_activity, Resource.Style.AlertDialogStyle);
			alert.SetTitle("Ungranted permissions");
			alert.SetMessage(GetErrorMessage(missingPermissions));
			alert.SetPositiveButton("Settings", (sender, args) => RetryPressed(sender));
			alert.SetNegativeButton("Abort", (sender, args) => AbortPressed(sender));
			// Cancelling the dialog, by back press or a tap outside it, is handled like Abort, so
			// the blocked thread is released on every way the dialog can close.
			alert.Show().CancelEvent += (sender, args) => AbortPressed(sender);
		}

		private String GetErrorMessage(IList<String> missingPermissions)
		{
			var builder = new StringBuilder();
			builder.AppendLine("Application needs permissions:");

			foreach (var missingPermission in missingPermissions)
			{
				builder.AppendLine(missingPermission);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Only results equal to Permission.Denied are collected; every other result counts as
		/// granted.
		/// </summary>
		private IList<String> EvaluatePermissions(String[] permissions, Permission[] grantResults)
		{
			IList<String> ungrantedPermission = new List<String>();
			for (var i = 0; i < permissions.Length; i++)
			{
				if (grantResults[i] == Permission.Denied)
				{
					ungrantedPermission.Add(permissions[i]);
				}
			}

			return ungrantedPermission;
		}

		private void AbortPressed(object sender)
		{
			var dialog = sender as AlertDialog;
			dialog?.Dismiss();

			// The waiting thread is released before DialogAbortPressed is raised, so subscribers
			// run while CheckAndRequestPermissions may already be returning false.
			_permissionRequest?.Set();

			DialogAbortPressed?.Invoke(this, EventArgs.Empty);
		}

		private void RetryPressed(object sender)
		{
			var dialog = sender as AlertDialog;
			dialog?.Dismiss();

			// The wait is released before the settings screen opens, so the blocked call returns
			// without waiting for the user's choice there.
			_permissionRequest?.Set();

			var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS");
			intent.SetData(Uri.Parse("package:" + _activity.PackageName));
			_activity.StartActivity(intent);
		}

		private static IList<String> GetUngrantedPermissions(AppCompatActivity activity, IList<String> requiredPermissions)
		{
			IList<String> result = new List<String>();
			foreach (var permission in requiredPermissions)
			{
				// CheckSelfPermission returns an int, so the Granted enum value is cast before
				// comparing.
				if (ContextCompat.CheckSelfPermission(activity, permission) == (Int32)Permission.Granted)
					continue;

				result.Add(permission);
			}

			return result;
		}

		private void RequestPermission(IList<String> permissions)
		{
			LogPermissionRequest(permissions);

			_activity.RunOnUiThread(() => _activity.RequestPermissions(permissions.ToArray(), RequiredPermissionRequest));
		}

		private void LogPermissionRequest(IList<String> permissions)
		{
			var builder = new StringBuilder();
			foreach (var p in permissions)
			{
				// Each name is followed by " ,", so the logged list ends with a trailing
				// separator.
				builder.Append(String.Format("{0} ,", p));
			}
			Logger.Info("Requesting permission for: " + builder);
		}

		/// <summary>
		/// Returns a new filtered list only when GPS is unavailable; otherwise it returns the
		/// caller's list instance unchanged.
		/// </summary>
		private static IList<String> AdjustPermissions(IList<String> permissions)
		{
			if (!DeviceHelper.IsGpsAvailable())
			{
				permissions = permissions
					.Where(p => p != Manifest.Permission.AccessFineLocation && p != Manifest.Permission.AccessCoarseLocation)
					.ToList();
			}

			return permissions;
		}
	}
}
