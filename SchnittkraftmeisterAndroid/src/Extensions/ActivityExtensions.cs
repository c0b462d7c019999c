/*
 * Shows an error dialog for a caught exception, and the app ends whichever button is chosen. The
 * negative button kills the process at once. The positive one first passes the exception's full
 * text to a mail app through a chooser, then kills the process.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;

using System;

namespace Schnittkraftmeister.Android.Extensions
{
	internal static class ActivityExtensions
	{
		public static void HandleException(this Activity activity, Exception exception)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(activity);
			builder.SetTitle(Resource.String.shared_report_exception_title);
			builder.SetMessage(Resource.String.shared_report_exception_message);
			builder.SetNegativeButton(Resource.String.shared_report_exception_negative,
				(object s, DialogClickEventArgs eventArgs) => { Process.KillProcess(Process.MyPid()); });
			builder.SetPositiveButton(Resource.String.shared_report_exception_positive,
				(object s, DialogClickEventArgs eventArgs) =>
				{
					Intent intent = new Intent(Intent.ActionSendto, global::Android.Net.Uri.FromParts("mailto", "feedback@institute.example", null));
					intent.PutExtra(Intent.ExtraSubject, "Schnittkraftmeister Exception Report");
					intent.PutExtra(Intent.ExtraText, exception.ToString());
					activity.StartActivity(Intent.CreateChooser(intent, "Email .."));

					// The kill follows straight after the chooser is started, so the app does not
					// carry on after a report.
					Process.KillProcess(Process.MyPid());
				});
			builder.Show();
		}
	}
}
