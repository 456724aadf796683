/*
 * Page that binds to a new ERRSubmittedViewModel holding the given unit number, and calls its
 * OnAppearing each time the page appears.
 */
using NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERRSubmittedListPage : ContentPage
{
	ERRSubmittedViewModel viewModel;
	public ERRSubmittedListPage(string UnitNo)
	{
		InitializeComponent();

		BindingContext = viewModel = new ERRSubmittedViewModel();
		viewModel.UnitNo = UnitNo;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		viewModel.OnAppearing();
	}
}
