/*
 * Lists the work schedules from WorkSchedulerDataStore, newest first, as three-line display rows.
 * OnAppearing clears the selection and reloads. ExecuteLoadItemsCommand replaces ScheduleItems
 * with the fetched list, sets HasRecords and HasNoRecords as opposites for the empty or filled
 * state, and turns each schedule into a row through processSingleItem. IsBusy is raised for the
 * whole load and dropped in finally, also when the fetch throws.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

class EmployeeScheduleListViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "EmployeeScheduleListPage";

    public List<WorkSchedulerEntity> ScheduleItems { get; set; } = new List<WorkSchedulerEntity>();
    /// <summary>
    /// This is an ObservableCollection, so the bound list updates as rows are cleared and then
    /// added one at a time. ScheduleItems, by contrast, is a plain list that each load replaces.
    /// </summary>
    public ObservableCollection<TripleLineItem> DisplayItems { get; } = new ObservableCollection<TripleLineItem>();
    public EmployeeScheduleListViewModel()
    {
        Title = "Employee Schedule";
        ItemTapped = new Command<TripleLineItem>(OnItemSelected);
    }


    public Command<TripleLineItem> ItemTapped { get; }

    bool hasRecords;
    public bool HasRecords
    {
        get => hasRecords;
        set => SetProperty(ref hasRecords, value);
    }

    bool hasNoRecords;
    public bool HasNoRecords
    {
        get => hasNoRecords;
        set => SetProperty(ref hasNoRecords, value);
    }

    private TripleLineItem _selectedItem;

    public TripleLineItem SelectedItem
	{
        get => _selectedItem;
        set
        {
			SetProperty(ref _selectedItem, value);
            OnItemSelected(value);
        }

    }

    public async void OnAppearing()
    {

        IsBusy = true;
        SelectedItem = null;
        await ExecuteLoadItemsCommand();

    }

    async void OnItemSelected(TripleLineItem item)
    {

    }

    async Task ExecuteLoadItemsCommand()
    {

        IsBusy = true;

        try
        {
            // Both collections are emptied before the fetch, so a failed fetch leaves no earlier
            // rows on screen.
            ScheduleItems.Clear();
            DisplayItems.Clear();

            ScheduleItems = (await WorkSchedulerDataStore.GetItemsAsync(false)).ToList();
            if (ScheduleItems.Count == 0)
            {
                HasNoRecords = true;
                HasRecords = false;
            }
            else
            {
                HasNoRecords = false;
                HasRecords = true;

                var lSchedules = ScheduleItems.OrderByDescending(x => x.ScheduledDateTime).ToList();
                foreach (var lItem in lSchedules)
                {
                    DisplayItems.Add(await processSingleItem(lItem));

                }


            }

        }
        catch (Exception ex)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }
    async Task<TripleLineItem> processSingleItem(WorkSchedulerEntity item)
    {
        item.Deserialize();

        TripleLineItem lItem = new TripleLineItem
        {
            ItemID = item.WorkScheduleID.ToString(),
            Date1 = item.ScheduledDateTime,
            LeftTopText = item.ScheduledDateTime.ToString("dddd MMM d"),
            RightTopText = item.PrimaryEqNumber ?? ""
        };



        // For bid "B12" and reference "Yard" the middle line reads "B12 - Yard". Without a bid
        // number only the reference shows, or empty text when the reference is null.
        if (item.BidNumber.IsNotNullOrEmptyOrWhitespace())
        {
            lItem.LeftMiddleText = item.BidNumber + " - " + item.NonJobWorkReference;
        }
        else
        {
            lItem.LeftMiddleText = item.NonJobWorkReference ?? "";
        }

        lItem.LeftBottomText = string.Empty;

        // The bottom text has two parts. First come the equipment units in OrderNo order, joined
        // by ", ". Then come a line break and the employee names in OrderNo order, also joined by
        // ", ". Units U1 and U2 with employees Ann and Bo give "U1, U2\r\nAnn, Bo", and with no
        // equipment the text starts with the line break.
        if (item.Resources.Equipment.Count > 0)
        {
            foreach (var lEquip in item.Resources.Equipment.OrderBy(x => x.OrderNo).ToList())
            {
                if (lItem.LeftBottomText.IsNullOrEmptyOrWhitespace())
                {
                    lItem.LeftBottomText = lEquip.UnitDisplay ?? "";
                }
                else
                {
                    lItem.LeftBottomText = lItem.LeftBottomText + ", " + lEquip.UnitDisplay;

                }
            }
        }

        if (item.Resources.Employees.Count > 0)
        {
            // iCnt only marks the first employee, who gets the line break in front of the name
            // instead of a comma.
            int iCnt = 0;
            foreach (var lEmp in item.Resources.Employees.OrderBy(x => x.OrderNo).ToList())
            {
                if (iCnt == 0)
                {
                    lItem.LeftBottomText = lItem.LeftBottomText + "\r\n" + lEmp.EmployeeName;
                    iCnt++;
                }
                else
                {
                    lItem.LeftBottomText = lItem.LeftBottomText + ", " + lEmp.EmployeeName;
                }
            }
        }

        lItem.HasLeftIcon = false;

        lItem.RightBottomText = string.Empty;

        // The row is built synchronously; Task.FromResult only wraps it to fit the async
        // signature.
        return await Task.FromResult(lItem);
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
    }

}
