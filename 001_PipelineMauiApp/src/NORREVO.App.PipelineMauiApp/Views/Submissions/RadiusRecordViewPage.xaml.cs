/*
 * Shows one radius record for editing through a view model built from it, which also serves as the
 * page's binding context. Hours are recalculated each time the page appears. Saving goes through
 * the view model, and the hour page opened from here works on that same view-model instance.
 */
using System;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;
using Microsoft.Maui.Controls;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class RadiusRecordViewPage : ContentPage
    {
        /// <summary>
        /// Shared with the hour page, so edits made there are on this object.
        /// </summary>
        private SubmissionsRadiusRecordViewModel viewModel;

        public RadiusRecordViewPage(RadiusRecordEntity radiusRecord)
        {
            InitializeComponent();

            // Pass the RadiusRecordEntity to the ViewModel
            this.BindingContext = viewModel = new SubmissionsRadiusRecordViewModel(radiusRecord);
        }

        protected override void OnAppearing()
        {
            // Calculate hours when the page appears
            if (this.BindingContext is SubmissionsRadiusRecordViewModel viewModel)
            {
                // Also runs when returning from the hour page, so its changes show here.
                viewModel.CalculateHours();
            }
        }

        // Save the radius record and return to the previous page
        private async void SaveOnClicked(object sender, EventArgs e)
        {

            if (await viewModel.SaveRecord())
            {
                await DisplayAlert("Success", "Record Saved", "OK");
                // Leaves the page only after a successful save and the alert is dismissed.
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert("Error", "Failed to save record", "OK");
            }

         
        }


        /// <summary>
        /// Hands over this page's view model itself rather than a new one.
        /// </summary>
        private async void TimeRecordsClicked(object sender, EventArgs e)
        {
            // Navigate to RadiusRecordHourViewPage
            await Navigation.PushAsync(new RadiusRecordHourViewPage(viewModel));
        }
    }
}
