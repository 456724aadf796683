/*
 * A MAUI page that creates its own view model as the binding context and forwards each appearance
 * to it.
 */
using Microsoft.Maui.Controls;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class TimeOffListPage : ContentPage
{
    public TimeOffListPage()
    {
        InitializeComponent();
        // The same instance is kept so that OnAppearing reaches the object the bindings use.
        BindingContext = ViewModel = new TimeOffListViewModel();
    }

    private TimeOffListViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.OnAppearing();
    }
}
