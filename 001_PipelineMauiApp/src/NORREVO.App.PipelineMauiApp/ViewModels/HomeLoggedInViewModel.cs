/*
 * Routes quick-link taps on the logged-in home page. OnItemSelectedVM checks that the tapped
 * LandingPageEntity is a QuickLink and maps its Navigation string to the matching view model
 * through the navigation service. IsRefreshing is a bindable flag for the view's refresh state.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;
using static NORREVO.App.PipelineMauiApp.ViewModels.LoadingViewModel;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class HomeLoggedInViewModel : BaseViewModel
{
    public const string ViewName = "HomeLoggedInPage";
    bool _isRefreshing = false;

    public HomeLoggedInViewModel()
    {
        Title = "Driving Innovation";
    }

    public Command<LandingPageEntity> ItemTapped { get; }
    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public async Task<bool> OnItemSelectedVM(LandingPageEntity item)
    {
        // A null item, a non-QuickLink type and an unmatched Navigation string all lead to no
        // navigation. The method returns true in every case, so its result carries no outcome.
        if (item == null)
            return true;

        if (item.LandingType == LandingPageType.QuickLink)
            switch (item.Navigation)
            {
                case "Notifications":
                    await Navigation.NavigateToAsync<NotificationListViewModel>();
                    break;
                case "Locations":
                    await Navigation.NavigateToAsync<NorrevoLocationViewModel>();
                    break;
                case "JobPostings":
                    await Navigation.NavigateToAsync<JobPostingsViewModel>();
                    break;
                case "FuelPurchase":
                    await Navigation.NavigateToAsync<SubmissionsMainViewModel>();
                    break;
                case "TimeOff":
                    await Navigation.NavigateToAsync<TimeOffListViewModel>();
                    break;
                case "Timesheets":
                    await Navigation.NavigateToAsync<PayrollEntryListViewModel>();
                    break;
            }


        return true;

    }

    public async void OnAppearing()
    {
       
    }
}
