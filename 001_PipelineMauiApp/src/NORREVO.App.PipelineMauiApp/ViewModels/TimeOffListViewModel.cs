/*
 * Loads the signed-in employee's time-off requests from the data store and turns each one into a
 * list row with icon glyphs and colours chosen by its status. OnAppearing rebuilds two collections
 * in step: the raw request wrappers and the display rows, each row keeping a reference back to its
 * wrapper. The ItemTapped command navigates to the detail view model, passing the tapped row's
 * request key as a string. The add command opens the new-request view model. IsBusy is raised
 * while loading and cleared in a finally block.
 */
using DevExpress.Maui.Core.Internal;
using NORREVO.Entities;
using NORREVO.Pipeline.HttpClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class TimeOffListViewModel : BaseViewModel
{
    /// <summary>
    /// Raw request wrappers, in the same sorted order as vacationItems, so index i in one matches
    /// index i in the other after OnAppearing.
    /// </summary>
    public ObservableCollection<TimeOffRequestViewWrapper> vacationWrapItem { get; } = new ObservableCollection<TimeOffRequestViewWrapper>();
    /// <summary>
    /// Display rows for the list; each row's TimeOffRequestViewWrapper points at its source
    /// wrapper, which OnItemSelected reads the request key from.
    /// </summary>
    public ObservableCollection<TimeOffRequestsDataItem> vacationItems { get; } = new ObservableCollection<TimeOffRequestsDataItem>();
    /// <summary>
    /// Initialised to one year before the moment the view model is constructed.
    /// </summary>
    public DateTime refreshedDateTime = DateTime.Now.AddYears(-1);
    public int refreshMinutes = 20;
    public TimeOffListViewModel()
    {
        Title = "Time Off List";

        ItemTapped = new Command<TimeOffRequestsDataItem>(OnItemSelected);

        AddCommand = new Command(OnAdd);


    }
    public Command<TimeOffRequestsDataItem> ItemTapped { get; }
    public Command AddCommand { get; }

    /// <summary>
    /// Returns silently on a null parameter; otherwise navigates with the key turned into a string,
    /// which the detail view model loads by.
    /// </summary>
    async void OnItemSelected(TimeOffRequestsDataItem item)
    {
        if (item == null)
            return;
        await Navigation.NavigateToAsync<TimeOffViewViewModel>(item.TimeOffRequestViewWrapper.EmpVacationRequestKey.ToString());
    }

    async void OnAdd()
    {
        await Navigation.NavigateToAsync<TimeOffNewViewModel>();
    }

    /// <summary>
    /// Clears both collections before refilling, so repeated appearances replace the list rather
    /// than append duplicates.
    /// </summary>
    public async void OnAppearing()
    {
        IsBusy = true;

        try
        {
            vacationItems.Clear();
            vacationWrapItem.Clear();
            // Calls GetItemsAsync with false, where GetItemAsync below passes true. Sorts newest
            // start day first, then latest request time first within a day. For example, requests
            // starting on the 10th and the 3rd list the 10th first, and two starting on the same
            // day list the later-requested one first. A request whose StartingDate is null throws
            // on .Value during ToList, before anything is added, so both collections stay empty.
            var requestItems = (from p in await TimeOffRequestsDataStore.GetItemsAsync(false)
                                orderby p.StartingDate.Value.Date descending, p.RequestDate descending
                                select p).ToList();
            var vacationItem = new TimeOffRequestsDataItem();

            foreach (var request in requestItems)
            {
                vacationWrapItem.Add(request);
                // Starts every row with grey colours and empty glyphs and copies the wrapper's
                // texts; the switch below then overrides these per status.
                vacationItem = new TimeOffRequestsDataItem
                {
                    TitleText = request.TitleText,
                    SubText = request.SubText,
                    StatusText = request.StatusText,
                    IsReadOnly = request.IsReadOnly,
                    TimeOffRequestViewWrapper = request,
                    Icon = "",
                    IconColor = Colors.Grey,
                    RequestIcon = "",
                    RequestIconColor = Colors.Grey
                };
                // Cancelled and rejected requests also replace SubText with a fixed label.
                // Requested and InProcessingByApprover share a grey glyph. ProcessedByApprover
                // uses a different glyph for RequestIcon than for Icon, with both green.
                switch (request.RequestStatus)
                {
                    case VacationRequestStatus.ApprovedByApprover:
                        vacationItem.Icon = "\uE834";
                        vacationItem.IconColor = Colors.Green;
                        vacationItem.RequestIcon = "\uE834";
                        vacationItem.RequestIconColor = Colors.Green;
                        break;
                    case VacationRequestStatus.EmployeeCancelled:
                        vacationItem.Icon = "\uE909";
                        vacationItem.IconColor = Colors.Grey;
                        vacationItem.RequestIcon = "\uE909";
                        vacationItem.RequestIconColor = Colors.Grey;
                        vacationItem.SubText = "Employee Cancelled";
                        break;
                    case VacationRequestStatus.Requested:
                        vacationItem.Icon = "\uEF64";
                        vacationItem.IconColor = Colors.Grey;
                        vacationItem.RequestIcon = "\uEF64";
                        vacationItem.RequestIconColor = Colors.Grey;
                        break;
                    case VacationRequestStatus.InProcessingByApprover:
                        vacationItem.Icon = "\uEF64";
                        vacationItem.IconColor = Colors.Grey;
                        vacationItem.RequestIcon = "\uEF64";
                        vacationItem.RequestIconColor = Colors.Grey;
                        break;
                    case VacationRequestStatus.ProcessedByApprover:
                        vacationItem.Icon = "\uE834";
                        vacationItem.IconColor = Colors.Green;
                        vacationItem.RequestIcon = "\uEF64";
                        vacationItem.RequestIconColor = Colors.Green;
                        break;
                    case VacationRequestStatus.RejectedByApprover:
                        vacationItem.Icon = "\uE99A";
                        vacationItem.IconColor = Colors.Red;
                        vacationItem.RequestIcon = "\uE99A";
                        vacationItem.RequestIconColor = Colors.Red;
                        vacationItem.SubText = "Rejected";
                        break;
                    default:
                        vacationItem.Icon = "";
                        vacationItem.IconColor = Colors.Grey;
                        vacationItem.RequestIcon = "";
                        vacationItem.RequestIconColor = Colors.Grey;
                        break;
                }
                // Added only after the switch, so the row is fully set when the list sees it.
                vacationItems.Add(vacationItem);
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }
    /// <summary>
    /// Clears only the display rows and asks the store for items with true; the returned items are
    /// not kept, and vacationWrapItem is left as it was.
    /// </summary>
    public async void GetItemAsync()
    {
        IsBusy = true;

        try
        {
            vacationItems.Clear();
            await TimeOffRequestsDataStore.GetItemsAsync(true);
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }
}

/// <summary>
/// List row type: the request entity plus the text, glyph and colour fields the list binds to.
/// </summary>
public class TimeOffRequestsDataItem : EmpVacationRequestEntity
{
    public string TitleText { get; set; }
    public string SubText { get; set; }
    public string StatusText { get; set; }
    public bool IsReadOnly { get; set; }
    public string Icon { get; set; }
    public Color IconColor { get; set; }
    public string RequestIcon { get; set; }
    public Color RequestIconColor { get; set; }
    public double RequestedPaidDays { get; set; }
    public double RequestedUnpaidDays { get; set; }
    public TimeOffRequestViewWrapper TimeOffRequestViewWrapper { get; set; }
}
