/*
 * Builds one view model from the retorque entity passed in, binds the page to it, and returns to
 * the root page after a successful submit.
 */
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERRRetorqueSubmitPage : ContentPage
{
    ERRRetorqueSubmitViewModel viewModel;
    public ERRRetorqueSubmitPage(TireRetorqueWithEqUnitEntity entity)
    {
        InitializeComponent();
        // The bindings and the submit handler share this one view model instance.
        BindingContext = viewModel = new ERRRetorqueSubmitViewModel(entity);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private async void SubmitOnClicked(object sender, EventArgs e)
    {
        Console.WriteLine("Submit clicked");
        // When the submit reports false, the user stays on this page.
        if (await viewModel.SubmitRetorque())
            await Navigation.PopToRootAsync();
    }
}
