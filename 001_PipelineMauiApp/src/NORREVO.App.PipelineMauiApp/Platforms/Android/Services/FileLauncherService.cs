/*
 * Opens a local file in another Android app. It sends a view intent that carries a FileProvider
 * content URI and a MIME type chosen from the extension, started on the main thread. On failure it
 * logs the error and falls back to the MAUI Launcher.
 */
using Android.Webkit;
using Android.Content;
using Android.Net;
using AndroidX.Core.Content;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.Services
{

    public class FileLauncherService
    {
        public void LaunchFile(string filePath)
        {
            try
            {
                // The try covers only queuing this work. Errors thrown inside the lambda surface
                // later on the main thread, not in the catch below.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Intent intent = new Intent(Intent.ActionView);
                    var file = new Java.IO.File(filePath);
                    // The extension is the text after the last dot, e.g. "report.v2.pdf" gives
                    // "pdf". A path with no dot passes the whole path as the extension.
                    string[] extension = filePath.Split('.');
                    string mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension[extension.Length - 1]);
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument | ActivityFlags.NewTask);
                    global::Android.Net.Uri uri = FileProvider.GetUriForFile(global::Android.App.Application.Context, "com.NORREVO.App.Pipeline.fileprovider", file);
                    intent.SetDataAndType(uri, mimeType);
                    global::Android.App.Application.Context.StartActivity(intent);
                });
            }
            catch (Exception ex)
            {
                Crashes.LogException(ex); //sometimes this doesn't work and we need the next thing doesn't work
                MainThread.BeginInvokeOnMainThread(async () => await Launcher.Default.OpenAsync(new OpenFileRequest("", new FileResult(filePath))));
            }


        }
    }
}
