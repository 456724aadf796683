/*
 * View model for the submissions page; it only sets the title.
 */
namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class SubmissionsMainViewModel : BaseViewModel
{
    public SubmissionsMainViewModel()
    {
        Title = "Submissions";
    }
}
