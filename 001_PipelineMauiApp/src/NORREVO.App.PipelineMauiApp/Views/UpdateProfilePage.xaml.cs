/*
 * A profile update form that checks the postal code and six phone fields, flags each bad field,
 * and only then asks its view model to send the request. The outcome is shown in an alert.
 */
using System.Text.RegularExpressions;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.ViewModels;


namespace NORREVO.App.PipelineMauiApp.Views;

public partial class UpdateProfilePage: ContentPage
{
	UpdateProfileViewModel viewModel;
	public UpdateProfilePage()
	{
		InitializeComponent();
		BindingContext = viewModel = new UpdateProfileViewModel();
	}
	
	protected override void OnAppearing()
	{
		base.OnAppearing();
		viewModel.OnAppearing();
	}

	/// <summary>
	/// Empty or whitespace input counts as valid, so optional fields pass; otherwise it must be
	/// 3-3-4 digits with hyphens, e.g. 555-123-4567.
	/// </summary>
	private bool validPhone(string phoneNumber)
	{
		if (!string.IsNullOrWhiteSpace(phoneNumber))
        {

            Regex regex = new Regex(@"^\d{3}-\d{3}-\d{4}$");
            return regex.IsMatch(phoneNumber);
        }
		return true;
	}

	private bool validPostalCode(string postalCode)
	{
		if (!string.IsNullOrWhiteSpace(postalCode))
        {

            // Only uppercase letters or digits pass, so "a1b-2c3" fails but "A1B-2C3" passes.
            Regex regex = new Regex(@"^[A-Z0-9]{3}-[A-Z0-9]{3}$");
            return regex.IsMatch(postalCode);
        }
		return true;
	}

	private bool validate()
	{
		bool valid = true;

		if (!validPostalCode(postalCode.DisplayText))
		{
			postalCode.HasError = true;
			valid = false;
		}
		else
		{
			postalCode.HasError = false;
		}

		// Every field is checked even after one fails, so all errors show at once and fixed fields
		// lose their flag.
		TextEdit[] numbers = {homePhone, cellPhone, c1Phone1, c1Phone2, c2Phone1, c2Phone2};
		foreach (TextEdit item in numbers)
		{
			if (!validPhone(item.DisplayText))
			{
				item.HasError = true;
				Console.WriteLine(item.Text);
				valid = false;
			}
			else
			{
				item.HasError = false;
			}
		}

		return valid;

	}


	public async void SubmitOnClicked(object sender, EventArgs e)
	{
		if(validate())
		{	
			// The view model's true or false result only decides which alert appears.
			if (await viewModel.requestUpdate())
			{	
				await DisplayAlert("Success", "Your information update request has been submitted", "OK");
			}
			else
			{
				await DisplayAlert("Error", "There was an error processing your request", "OK");
			}
		}
		else
		{
			await DisplayAlert("Error", "Please resolve errors before resubmitting", "OK");
		}
	}
	
}
