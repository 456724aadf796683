/*
 * Opens a file with the platform's default handler, queued on the main thread and not awaited.
 */
namespace NORREVO.App.PipelineMauiApp.Services
{
    public class FileLauncherService
    {
        public void LaunchFile(string filePath)
        {
            MainThread.BeginInvokeOnMainThread(async () => await Launcher.Default.OpenAsync(new OpenFileRequest("", new FileResult(filePath))));
        }
    }
}
