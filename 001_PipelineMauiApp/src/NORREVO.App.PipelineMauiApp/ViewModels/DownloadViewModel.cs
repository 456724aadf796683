/*
 * Downloads one file from the pipeline web API into the app cache, reports progress through
 * bindable properties, and can then open the file. The URL is fixed at construction, either as
 * given or built from the client's base address, a resource path and the public properties of a
 * parameter object. StartDownloadAsync sets FilePath on success, and LaunchFileAsync only acts
 * once FilePath is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Net.Http;

using NORREVO.Common;
using NORREVO.App.PipelineMauiApp.Services;
using System.Web;
using Microsoft.Maui.Storage;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

class DownloadViewModel : BaseNotifyViewModel
{   
    double _progressValue;
    bool _isDownloading;

    public double ProgressValue
    {
        get { return _progressValue; }
        set { SetProperty(ref _progressValue, value); }
    }

    public bool IsDownloading
    {
        get { return _isDownloading; }
        set { SetProperty(ref _isDownloading, value); }
    }

    public string FilePath { get; private set; }

    readonly string Url;
    CancellationTokenSource cancellationToken;

    internal void ReportProgress (double value)
        => ProgressValue = value;

    public Command CancelDownloadCommand { get; set; }

    public Command StartDownloadCommand { get; }
    public Command LaunchFileCommand { get; }

    public DownloadViewModel(string url)
    {
        Url = url;

        StartDownloadCommand = new Command(async () => await StartDownloadAsync());
        LaunchFileCommand = new Command(async () => await LaunchFileAsync());

        CancelDownloadCommand = new Command(() => cancellationToken?.Cancel());
    }

    public DownloadViewModel(string resource, object @params)
    {
        UriBuilder uriBuilder = new UriBuilder($"{PipelineAppWebClient.Client.BaseAddress?.ToString()}{resource}");
        // UriBuilder would otherwise write the default port, such as :443, into the string built
        // below; -1 leaves it out.
        if (uriBuilder.Uri.IsDefaultPort) uriBuilder.Port = -1;


        // Parsing the existing query lets the parameters be merged into it, and its ToString
        // URL-encodes the result.
        var query = HttpUtility.ParseQueryString(uriBuilder.Query);

        if (@params != null)
        {
            var props = @params.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var propertyInfo in props)
            {
                if (propertyInfo.GetGetMethod() != null)
                {
                    // Only strings and value types are copied, so new { DocID = "42" } yields
                    // ?DocID=42 while nested objects are skipped.
                    if (propertyInfo.PropertyType == typeof(string) || propertyInfo.PropertyType.IsValueType)
                    {
                        query[propertyInfo.Name] = Convert.ToString(propertyInfo.GetValue(@params, null));
                    }
                }
            }
        }

        uriBuilder.Query = query.ToString();

        Url = uriBuilder.ToString();

        StartDownloadCommand = new Command(async () => await StartDownloadAsync());
        LaunchFileCommand = new Command(async () => await LaunchFileAsync());

        CancelDownloadCommand = new Command(() => cancellationToken?.Cancel());
    }

    public async Task StartDownloadAsync()
    {
        try
        {
            var downloadDestination = Path.Combine(FileSystem.CacheDirectory, "downloads");

            string pathToNewFile;

            // A new token source for each download lets CancelDownloadCommand cancel the one in
            // progress.
            using (cancellationToken = new CancellationTokenSource())
            {
                IsDownloading = true;

                pathToNewFile = await PipelineAppWebClient.Client.DownloadFileAsync(Url,
                    new System.Progress<double>(ReportProgress),
                    cancellationToken.Token,
                    downloadDestination);

                FilePath = pathToNewFile;
            }
        }
        catch (OperationCanceledException)
        {
            // A cancelled download resets the progress bar. Other failures are logged and not
            // rethrown, so FilePath keeps its earlier value.
            ProgressValue = 0;
            IsDownloading = false;
        }
        catch (Exception ex)
        {
            Logging.Log(ex);
        }
        finally
        {
            // Runs on every outcome, so the busy state is always cleared.
            IsDownloading = false;
        }
    }

    public async Task LaunchFileAsync()
    {
        // There is nothing to open until a download has succeeded.
        if (FilePath == null)
            return;

        FileLauncherService fileLauncherService = new FileLauncherService();

        fileLauncherService.LaunchFile(FilePath);
    }

   
}
