/*
 * Submits a completed tire retorque. The page binds Odometer, and SubmitRetorque stamps that value
 * onto the entity given to the constructor, sends it through the web client and returns whether
 * the save was accepted.
 */
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Extensions.Configuration;
using static System.Net.Mime.MediaTypeNames;


namespace NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest
{
    public class ERRRetorqueSubmitViewModel : BaseViewModel
    {
        private double _odometer;

        public TireRetorqueEntity Retorque { get; set; } 


        public ERRRetorqueSubmitViewModel(TireRetorqueWithEqUnitEntity entity)
        {

            Retorque = entity;
            
        }

        public double Odometer
        {
            get => _odometer;
            set
            {
                if (_odometer != value)
                {
                    _odometer = value;
                    OnPropertyChanged(nameof(Odometer));
                }
            }
        }

        /// <summary>
        /// IsBusy also serves as a re-entry guard. A second call while a submit is in flight
        /// returns false at once, and the finally block clears the flag on every exit path.
        /// </summary>
        public async Task<bool> SubmitRetorque()
        {
            if (IsBusy) {
                return false; }
            try
            {
                this.IsBusy = true;




                // Writes the odometer onto the shared entity itself, so the caller's object
                // carries the value after the call even when the submit fails.
                Retorque.CompletedOdometer = Odometer;


                    ServiceResponse<bool> response = await PipelineAppWebClient.Client?.SubmitTireRetorque(Retorque);
                    // A null response or a false Data both count as a failed save and show an
                    // alert. An exception is only logged to the console and returns false with no
                    // alert.
                    if (response is null || !response.Data)
                    {
                        Page? currentPage = Shell.Current;
                        currentPage?.DisplayAlert("Error", "Error Trying to save retorque", "Ok");
                        return false;
                    }
                    

                return true;
            }
            catch(Exception ex){
                
                    Console.WriteLine("Error: " + ex.Message); 
                    return false;
                
            }
            finally
            {
                this.IsBusy = false;
            }

        }
    }
}
