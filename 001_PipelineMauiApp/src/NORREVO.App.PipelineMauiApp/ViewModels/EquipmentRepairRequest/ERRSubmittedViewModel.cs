/*
 * Lists equipment repair requests. When UnitNo is empty it asks the web client for the MyErrList
 * results; otherwise it asks for the ViewUnitErr results for that unit. Either way, only requests
 * created in the last twelve months are kept, newest first, and each one is wrapped in an
 * EquipmentRepairRequestModel. UnitNo has to be set before OnAppearing for the unit query to be
 * used.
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
    public class ERRSubmittedViewModel : BaseViewModel
    {
        public ObservableCollection<EquipmentRepairRequestModel> RepairsList { get; private set; }

        private string _unitNo = string.Empty;
        public string UnitNo
        {
            get => _unitNo;
            set
            {
                if (_unitNo != value)
                {
                    _unitNo = value;
                    OnPropertyChanged(nameof(UnitNo));
                }
            }
        }

        public ERRSubmittedViewModel()
        {

            RepairsList = new ObservableCollection<EquipmentRepairRequestModel>();
        }

       
        public async void OnAppearing()
        {

            await LoadRepairRequests();

        }
        private async Task LoadRepairRequests()
        {

            // Only an exact empty string selects the MyErrList query. A null UnitNo is not equal
            // to string.Empty, so it takes the unit branch.
            if (_unitNo == string.Empty)
            {

                ServiceResponse<List<EquipmentRepairRequestsEntity>> response = await PipelineAppWebClient.Client!.MyErrList();
                if (response != null)
                {
                    Console.WriteLine($"Number of errs loaded: {response.Data.Count}");
                    RepairsList.Clear();

                    // The cutoff comes from DateTime.Now at load time. A request created thirteen
                    // months ago is dropped and one from eleven months ago stays. Requests with
                    // equal CreatedDate keep the server's order because OrderByDescending is
                    // stable.
                    foreach (EquipmentRepairRequestsEntity e in response.Data.Where(x => x.CreatedDate >= DateTime.Now.AddMonths(-12)).OrderByDescending(x => x.CreatedDate).ToList())
                    {
                        RepairsList.Add(new EquipmentRepairRequestModel(e));

                    }

                }
            
            }
            else
            {
                ServiceResponse<List<EquipmentRepairRequestsEntity>> response = await PipelineAppWebClient.Client!.ViewUnitErr(_unitNo);
                if (response != null)
                {
                    Console.WriteLine($"Number of errs loaded: {response.Data.Count}");
                    RepairsList.Clear();

                    foreach (EquipmentRepairRequestsEntity e in response.Data.Where(x => x.CreatedDate >= DateTime.Now.AddMonths(-12)).OrderByDescending(x => x.CreatedDate).ToList())
                    {
                        RepairsList.Add(new EquipmentRepairRequestModel(e));

                    }

                }

            }
        }

    }
}
