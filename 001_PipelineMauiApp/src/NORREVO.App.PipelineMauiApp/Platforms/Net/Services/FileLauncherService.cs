namespace NORREVO.App.PipelineMauiApp.Platforms.iOS.Services
{
    public class FileLauncherService
    {
        public void LaunchFile(string filePath)
        {
            MainThread.BeginInvokeOnMainThread(async () => await Launcher.Default.OpenAsync(new OpenFileRequest("", new FileResult(filePath))));
        }
    }
}
