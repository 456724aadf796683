/*
 * Shows a page bound to one view model, created with the page, which is told each time the page
 * appears.
 */
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class CertificationsPage : ContentPage
{
    CertificationsViewModel _ViewModel;
	public CertificationsPage()
	{
		InitializeComponent();

		// The field and the binding context hold the same instance, so OnAppearing refreshes the
		// bound view model.
		BindingContext = _ViewModel = new CertificationsViewModel();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        await _ViewModel.OnAppearing();
    }
}
