/*
 * Shows a door list page bound to its own view model, which it refreshes whenever the page
 * appears, then clears the list's selection.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;
using System.Diagnostics.CodeAnalysis;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class DoorListPage : ContentPage
{
    public DoorListPage()
    {
        InitializeComponent();

        // The same instance is kept in ViewModel, so OnAppearing refreshes the object the XAML
        // bindings read.
        BindingContext = ViewModel = new DoorListViewModel();
    }

    DoorListViewModel ViewModel { get; }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        await ViewModel.OnAppearing();

        DoorListView.SelectedItem = null;
    }
}
