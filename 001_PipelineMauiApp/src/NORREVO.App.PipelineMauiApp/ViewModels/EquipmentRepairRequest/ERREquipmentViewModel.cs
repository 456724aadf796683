/*
 * Fetches the equipment categories from the web client when the page appears and copies them into
 * a bindable collection.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Extensions.Configuration;
using System.Collections.ObjectModel;
using static System.Net.Mime.MediaTypeNames;


namespace NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest
{
    public class ERREquipmentViewModel : BaseViewModel
    {
        // Define an ObservableCollection to hold the loaded categories
        public ObservableCollection<EquipCategoryEntity> EquipmentCategories { get; private set; }

        public ERREquipmentViewModel()
        {
     
            // Initialize the ObservableCollection
            EquipmentCategories = new ObservableCollection<EquipCategoryEntity>();
        }

       
        /// <summary>
        /// Runs from the page's appearing event. Because it is async void, its caller neither waits
        /// for the load nor sees its exceptions.
        /// </summary>
        public async void OnAppearing()
        {

            await LoadCategories();

        }
        /// <summary>
        /// Clears and refills the same collection instance instead of replacing it, so bindings
        /// stay attached and a repeated appearance does not duplicate entries. A null response
        /// leaves the previous list in place.
        /// </summary>
        private async Task LoadCategories()
        {

            ServiceResponse<List<EquipCategoryEntity>> response = await PipelineAppWebClient.Client!.EquipmentCategories();
            if (response != null) 
            {
                Console.WriteLine($"Number of categories loaded: {response.Data.Count}");
                EquipmentCategories.Clear();

                foreach (EquipCategoryEntity category in response.Data)
                {
                    EquipmentCategories.Add(category);
                            
                }

            }
            
        }

    }
}
