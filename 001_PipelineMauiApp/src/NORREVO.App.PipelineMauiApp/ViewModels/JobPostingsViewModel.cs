/*
 * Opens a tapped job posting in the system browser, building the careers page address from the
 * posting's PostNumber; a null tap is ignored.
 */
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class JobPostingsViewModel : BaseViewModel
{
    public JobPostingsViewModel()
    {
        Title = "Job Postings";

        ItemTapped = new Command<JobPostingStub>(OnItemSelected);
    }

    public Command<JobPostingStub> ItemTapped { get; }

    async void OnItemSelected(JobPostingStub item)
    {
        if (item == null)
            return;


        await Task.Run(async () =>
        {
            return await Browser.OpenAsync($"https://careers.company.example/ViewPost?PostId={item.PostNumber}", BrowserLaunchMode.SystemPreferred);
        });

    }

}
