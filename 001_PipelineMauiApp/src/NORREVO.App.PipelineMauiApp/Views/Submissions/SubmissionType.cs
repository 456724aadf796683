/*
 * Plain data holder pairing a title and icon with a submission action.
 */
namespace NORREVO.App.PipelineMauiApp.Views;

public class SubmissionType
{
    public string Title { get; set; }
    public string Icon { get; set; }
    public SubmissionAction Action { get; set; }
}
