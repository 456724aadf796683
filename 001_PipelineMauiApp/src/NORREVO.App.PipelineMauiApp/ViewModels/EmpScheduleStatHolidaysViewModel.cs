/*
 * Shows one holiday record chosen by the caller. When the navigation query arrives, it sets the
 * employee name from the shared GlobalData and clears the shift date. It then loads the record
 * whose key is the first comma-separated part of the URL-decoded "id" value, and the record's
 * Description becomes the page title. StatHoliday starts as an empty entity, so bindings have an
 * object before the load finishes.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

class EmpScheduleStatHolidaysViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "EmpScheduleStatHolidaysPage";

    TripleLineItem _selectedItem;

    public EmpScheduleHolidaysEntity StatHoliday
	{
        get => _statHoliday;
        set => SetProperty(ref _statHoliday, value);
    }
    public string EmployeeName
    {
        get => _employeeName;
        set => SetProperty(ref _employeeName, value);
    }
    public string ShiftDate
    {
        get => _ShiftDate;
        set => SetProperty(ref _ShiftDate, value);
    }

    EmpScheduleHolidaysEntity _statHoliday = new EmpScheduleHolidaysEntity();
    string _employeeName = string.Empty;
    string _ShiftDate = string.Empty;


    public EmpScheduleStatHolidaysViewModel()
    {
        Title = "Employee Shift";
        StatHoliday = new EmpScheduleHolidaysEntity();      
    }

    public void OnAppearing()
    {
    }

    public override async Task InitializeAsync(object parameter)
    {
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        EmployeeName = GlobalData.PactInformation.Employee.Name;
        ShiftDate = string.Empty;

        // Only the first field is used: for an id of "42,x" the split gives "42" and "x", and the
        // lookup key is "42". Split returns at least one element for any string, so the check
        // below passes whenever the id decodes to a string.
        string[] data = System.Web.HttpUtility.UrlDecode(query["id"] as string).Split(",", StringSplitOptions.None);


        if (data.Count() > 0)
        {
            StatHoliday = await EmpScheduleHolidaysDataStore.GetItemAsync(data[0]);
            Title = StatHoliday.Description;
        }

    }
}
