/*
 * Collects a repair request for one equipment unit: odometer, hour meter, notes and photos taken
 * with the camera or picked from the library. Each photo is downsized and held in memory.
 * SubmitAndUploadImageAsync sends the request first. Only after the server accepts it does it
 * upload each photo not yet marked uploaded, tagged with the request's new GUID. Photos whose
 * upload fails stay unmarked.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest
{
    public class ERRSubmitViewModel : BaseViewModel
    {
        private readonly EquipStubEntity _equipment;
        private double _odometer;
        private double _hourMeter;
        private string _notes = string.Empty;

        public ObservableCollection<ImageStreamItem> Streams { get; } = new ObservableCollection<ImageStreamItem>();

        public double Odometer
        {
            get => _odometer;
            set => SetProperty(ref _odometer, value);
        }

        public double HourMeter
        {
            get => _hourMeter;
            set => SetProperty(ref _hourMeter, value);
        }

        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }

        /// <summary>
        /// Grows by 110 per photo, capped at three: 5 photos give 330.
        /// </summary>
        public double PicturesHeight => Math.Min(Streams.Count, 3) * 110;

        public ERRSubmitViewModel(EquipStubEntity equipment)
        {
            _equipment = equipment;
            Title = $"Repair {equipment.NORREVOUnitNo}";
            // Re-announces PicturesHeight on every add or remove, so the bound picture area
            // resizes.
            Streams.CollectionChanged += (s, e) => OnPropertyChanged(nameof(PicturesHeight));
        }

        public async Task CaptureOrSelectImageAsync(bool camera)
        {
            FileResult photo = null;
            // A refused permission shows an alert, and any exception from the picker is only
            // written to the console. In both cases photo stays null and nothing is added.
            try
            {
                if (camera)
                {
                    if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
                        photo = await MediaPicker.CapturePhotoAsync();
                    else
                        await Shell.Current.DisplayAlert("Permission Denied", "Camera access is required to take photos.", "OK");
                }
                else
                {
                    if (await Permissions.RequestAsync<Permissions.Photos>() == PermissionStatus.Granted)
                        photo = await MediaPicker.PickPhotoAsync();
                    else
                        await Shell.Current.DisplayAlert("Permission Denied", "Photo access is required to select photos.", "OK");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Capture photo error: " + ex.Message);
            }

            if (photo == null)
                return;

            // Captions follow the current count: with two photos held, the new one is "Image 3".
            var item = new ImageStreamItem { Caption = $"Image {Streams.Count + 1}", Id = Guid.NewGuid().ToString(), Uploaded = false };
            using (var stream = await photo.OpenReadAsync())
            {
                // DownSizeImage reads the whole picker stream before the using block disposes it.
                var downsized = await DownSizeImage(stream);
                await downsized.CopyToAsync(item.StreamOfImage);
            }
            Streams.Add(item);
        }

        public async Task RemoveImage(ImageStreamItem item)
        {
            // Asks first; a null item or a "No" answer leaves the list as it is.
            if (item != null && await Shell.Current.DisplayAlert("Remove Image", $"Remove {item.Caption}?", "Yes", "No"))
                Streams.Remove(item);
        }

        public async Task<bool> SubmitAndUploadImageAsync()
        {
            // Returns false while an earlier submit is still running, so a double tap sends one
            // request.
            if (IsBusy)
                return false;

            // Blank or whitespace-only notes stop here, before IsBusy is set.
            if (Notes.IsNullOrEmptyOrWhitespace())
            {
                await Shell.Current.DisplayAlert("Error", "Please describe the problem in the notes", "OK");
                return false;
            }

            IsBusy = true;
            try
            {
                // The key is created here, so the uploads below can reference the same request.
                var request = new EquipmentRepairRequestsEntity
                {
                    EquipmentRepairRequestKey = Guid.NewGuid(),
                    EqID = _equipment.EqID,
                    UnitNo = _equipment.NORREVOUnitNo,
                    Odometer = Odometer,
                    HourMeter = HourMeter,
                    RequestNote = Notes.Trim(),
                    EmpID = GlobalData.PactInformation.Employee.EmployeeID,
                    CreatedDate = DateTime.Now
                };

                var response = await PipelineAppWebClient.Client.SubmitErr(request);
                // A rejected request returns before any photo is uploaded.
                if (!response.Success)
                {
                    await Shell.Current.DisplayAlert("Error", response.Message ?? "Repair request not submitted", "OK");
                    return false;
                }

                bool imagesUploaded = true;
                foreach (var image in Streams.Where(x => !x.Uploaded).ToList())
                {
                    // Rewinds each stream, because copying the photo in left it at the end.
                    image.StreamOfImage.Position = 0;
                    var upload = await PipelineAppWebClient.Client.UploadErrImageAsync(image.StreamOfImage, request.EquipmentRepairRequestKey.ToString(), $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}-{image.Id}.png");
                    image.Uploaded = upload.Success;
                    // One failed upload turns the final message into an error, but the method
                    // still returns true because the request was accepted.
                    imagesUploaded &= upload.Success;
                }

                await Shell.Current.DisplayAlert(imagesUploaded ? "Success" : "Error",
                    imagesUploaded ? "Repair request submitted" : "Image failed to upload.\nThe repair request was submitted.", "OK");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the calls above, including one during an upload, ends here
                // with false.
                Crashes.LogException(ex);
                await Shell.Current.DisplayAlert("Error", "Repair request not submitted", "OK");
                return false;
            }
            finally
            {
                // Cleared on every exit path, so the next submit is not blocked.
                IsBusy = false;
            }
        }
    }
}
