/*
 * Builds the time-off page and gives it a new view model as its binding source.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class TimeOffViewPage : ContentPage
{
    
    public TimeOffViewPage()
	{	
        InitializeComponent();
        // One instance backs both the XAML bindings and the ViewModel property, so they share
        // state.
        BindingContext = ViewModel = new TimeOffViewViewModel();
    }

    TimeOffViewViewModel ViewModel { get; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
}
