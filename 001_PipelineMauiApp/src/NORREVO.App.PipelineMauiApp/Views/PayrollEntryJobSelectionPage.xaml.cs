/*
 * Loads the employee job lookup from the web client each time the page appears and binds it to a
 * grouped data grid that starts collapsed. Typing in the search box filters the grid by job number
 * or description and expands the groups, while blank or one-character text clears the filter. The
 * add button hands off to the view model, which is also the page's binding context.
 */
using System.Collections.ObjectModel;
using DevExpress.Maui.DataGrid;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PayrollEntryJobSelectionPage : ContentPage
{
    private ObservableCollection<JobPostingStub>                jobs;
    public  List<JobPostingStub>                                jobPostingStubs;
    public  ObservableCollection<PipeLineEmpTimeJobLookUpEntity> JobList2;
    public  List<PipeLineEmpTimeJobLookUpEntity>                 JobList3;
    public ObservableCollection<Models.TripleLineItem> JobTripleList2 { get; }

    public PayrollEntryJobSelectionPage()
	{
        jobPostingStubs                 = new List<JobPostingStub>();
        JobList3                        = new List<PipeLineEmpTimeJobLookUpEntity>();
        JobTripleList2                 = new ObservableCollection<Models.TripleLineItem>();
        InitializeComponent();
        BindingContext  = ViewModel = new PayrollEntryJobSelectionViewModel();
    }

    PayrollEntryJobSelectionViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        LoadDataAsync();
    }

    private async void LoadDataAsync()
    {
        var response = await PipelineAppWebClient.Client.EmployeeTimeJobLookup();
        if (response.Success)
        {
            var jSortedList = await Task.Run(() => response.Data);
            JobList2        = new ObservableCollection<PipeLineEmpTimeJobLookUpEntity>(jSortedList);
        }
        else
        {
            // A failed lookup yields an empty collection rather than null, so the loop and grid
            // binding below still run.
            JobList2 = new ObservableCollection<PipeLineEmpTimeJobLookUpEntity>();
        }

        foreach (var po in JobList2)
        {
            JobList3.Add(po);
        }
       datagrid.ItemsSource = JobList2;
            datagrid.CollapseAllGroups();
    }
    
    private void SearchTextChanged(object sender, EventArgs e)
    {
        var txt = ((DevExpress.Maui.Editors.TextEdit)sender).Text.Trim();
        // Trimmed text under two characters, such as "a", removes the filter, while "ab" applies
        // it.
        if (string.IsNullOrEmpty(txt) || txt.Length == 1)
        {
            datagrid.FilterString = "";
            datagrid.CollapseAllGroups();
            return;
        }

        // Doubling single quotes keeps the text one literal inside the filter expression, so
        // "O'Neil" becomes "O''Neil".
        var escaped = txt.Replace("'", "''");
        datagrid.FilterString = $"Contains([JobNumber], '{escaped}') OR Contains([JobDescriptionRaw], '{escaped}')";
        // Groups open here so matching rows show without the user expanding each one.
        datagrid.ExpandAllGroups();

        
    }

    private void AddJobBySearch(object sender, EventArgs e)
    {
        // Nothing from the search box is passed, so the view model reads its own state.
        ViewModel.OnAddJobText();
    }
}
