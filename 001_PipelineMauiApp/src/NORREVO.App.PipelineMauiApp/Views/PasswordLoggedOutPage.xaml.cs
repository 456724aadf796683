/*
 * Page that creates its own view model on construction and binds its markup to it.
 */
namespace NORREVO.App.PipelineMauiApp.Views;

using NORREVO.App.PipelineMauiApp.ViewModels;

public partial class PasswordLoggedOutPage : ContentPage
{
	public PasswordLoggedOutPage()
	{
		InitializeComponent();
		// One instance serves both the markup bindings and the code-behind.
		BindingContext = ViewModel = new PasswordLoggedOutViewModel();
	}

	PasswordLoggedOutViewModel ViewModel { get; }

	void CheckDataAgain(object sender, EventArgs e)
	{ 
	}
}
