/*
 * Loads job postings from the web client each time the page appears, shows them in a grouped data
 * grid, filters them as search text changes, and opens a posting's web page when a row is tapped.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using DevExpress.Maui.Editors;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class JobPostingsPage : ContentPage
{
    private ObservableCollection<JobPostingStub> jobs;

    public JobPostingsPage()
    {
        InitializeComponent();
        ItemTapped = new Command<JobPostingStub>(OnItemSelected);
        // The command must exist before it is assigned, or row taps would do nothing.
        datagrid.RowTapCommand = ItemTapped;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The load is not awaited, so the page shows before data arrives.
        LoadDataAsync();
    }

    private async void LoadDataAsync()
    {
        var response = await PipelineAppWebClient.Client.JobListing();
        if (response.Success)
        {
            var jobList = await Task.Run(() => response.Data);
            jobs = new ObservableCollection<JobPostingStub>(jobList);
        }
        else
        {
            // A failed request shows an empty grid instead of rows from an earlier load.
            jobs = new ObservableCollection<JobPostingStub>();
        }

        datagrid.ItemsSource = jobs;
        datagrid.CollapseAllGroups();
    }

    void SearchTextChanged(System.Object sender, System.EventArgs e)
    {
        var search = ((TextEdit)sender).Text.Trim();
        // One-character input clears the filter, so typing "a" shows every row with groups
        // collapsed.
        if (string.IsNullOrEmpty(search) || search.Length == 1)
        {
            datagrid.FilterString = "";
            datagrid.CollapseAllGroups();
            return;
        }

        // Doubling quotes keeps them inside the filter literal, so "O'Neil" becomes "O''Neil".
        search = search.Replace("'", "''");
        datagrid.FilterString =
            $"Contains([JobTitle], '{search}') OR Contains([PostNumber], '{search}') OR Contains([LocationName], '{search}')";
        // Expanding groups keeps the matching rows visible.
        datagrid.ExpandAllGroups();
    }

    public Command<JobPostingStub> ItemTapped { get; }

    private async void OnItemSelected(JobPostingStub item)
    {
        if (item == null)
            return;

        await Browser.OpenAsync($"https://careers.jobboard.example/ViewPost?PostId={item.PostNumber}");
    }
}
