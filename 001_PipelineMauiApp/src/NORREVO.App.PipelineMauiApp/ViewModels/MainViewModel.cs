/*
 * Supplies the main page with read-only header texts taken from GlobalData: the employee's
 * CommonName, EmployeeCorpId and the app version. These are computed properties, so they show
 * GlobalData's values at the moment a binding reads them.
 */
using System.Text.Json;

using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Views;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System.Collections.Generic;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class MainViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "MainPage";

    public string UserNameText => DataStore.GlobalData.PactInformation.Employee.CommonName;
    public string UserIDText => DataStore.GlobalData.PactInformation.EmployeeCorpId;
    public string VersionNoText => DataStore.GlobalData.AppInformation.AppVersion;
    public MainViewModel()
    {

    }

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
	}
    internal void OnAppearing()
    {

    }
}
