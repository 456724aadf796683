/*
 * Lets the user edit the view model's list of time records: add a record that follows on from the
 * last one, remove one with a swipe action, and leave the page only once validation passes. The
 * page uses the injected view model as its binding context, so every change goes to that shared
 * TimeRecords collection.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class RadiusRecordHourViewPage : ContentPage
{
    private SubmissionsRadiusRecordViewModel viewModel;

    public List<DutyStatusOption> DutyStatusOptions { get; set; }
    public RadiusRecordHourViewPage(SubmissionsRadiusRecordViewModel viewModel)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = viewModel;
    }

    public void AddTimeRecordClicked(object sender, EventArgs e)
    {
        DateTime startTime;
        // Each new record starts where the last one ends, so repeated adds form a chain. For
        // example, if the last record ends at 08:00, the new one runs 08:00–09:00. With no
        // records, it starts at midnight today.
        if (viewModel.TimeRecords.Any())
        {
            var lastTimeRecord = viewModel.TimeRecords.Last();
            startTime = lastTimeRecord.EndTime;
        }
        else
        {
            startTime = DateTime.Today;
        }

        // Times are stored as strings in MM/dd/yyyy HH:mm form, and each new record defaults to
        // Driving.
        var newTimeRecord = new RadiusRecordTimeRecordModel(new RadiusRecordTimeRecordEntity
        {
            StartTime = $"{startTime.ToString("MM/dd/yyyy HH:mm")}",
            EndTime = $"{startTime.AddHours(1).ToString("MM/dd/yyyy HH:mm")}",
            DutyStatus = DutyStatusEnum.Driving
        });
        viewModel.TimeRecords.Add(newTimeRecord);
    }

    public void DeleteTimeRecord(object? sender, EventArgs e)
    {
        // The swiped item's BindingContext is its row's record. If it is not a record, nothing is
        // removed.
        var timeRecordToDelete = ((SwipeItem)sender!).BindingContext as RadiusRecordTimeRecordModel;
        if (timeRecordToDelete != null)
        {
            viewModel.TimeRecords.Remove(timeRecordToDelete);
        }
    }

    public async void SaveTimeRecordsClicked(object sender, EventArgs e)
    {
        // On failure the user stays on the page with their edits kept.
        if (!viewModel.ValidateTimeRecords())
        {
            await DisplayAlert("Validation Error", "Please ensure all time records have valid start time, end time, and duty status.", "OK");
            return;
        }
        await Navigation.PopAsync();
    }
}
