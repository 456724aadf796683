/*
 * Extension method that forwards any exception to the web client's logger.
 */
namespace NORREVO.App.PipelineMauiApp.Services;

public static class Crashes
{
    public static void LogException(this Exception ex) => PipelineAppWebClient.LogException(ex);
}
