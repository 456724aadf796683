/*
 * Binds a view model to the page, forwards appearing to it, and filters the list by description as
 * search text changes.
 */
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERRViewRequestsPage : ContentPage
{
	ERRSubmittedViewModel viewModel;

	public ERRViewRequestsPage()
	{
		InitializeComponent();
		// The field keeps this instance so OnAppearing can reach it.
		BindingContext = viewModel = new ERRSubmittedViewModel();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		viewModel.OnAppearing();
	}

	//Filter collection when text is changed
	void SearchTextChanged(object sender, EventArgs e)
	{
		var text = ((TextEdit)sender).Text;
		// Doubling quotes keeps the text inside the filter literal, so O'Neil becomes 'O''Neil'.
		collectionView.FilterString = "Contains([RequestDescription], '" + text?.Replace("'", "''") + "')";
	}
}
