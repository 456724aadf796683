/*
 * Lets the user take or pick a receipt photo and keeps a downsized in-memory copy in Streams.
 * Submit later uploads that copy and stores the server's fuel transaction and the image in the
 * shared data store, then navigates to the submission page. CaptureOrSelectImageAsync drops the
 * first entry before adding, so repeated captures replace the image rather than pile up. Submit
 * reads only Streams[0], so it needs an earlier successful capture. IsBusy and HasImage raise
 * change notifications so bound views can show progress and whether an image is ready.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    public class ImageScanner : BaseViewModel
    {

        #region MustHaveCode
        bool _isBusy;
        bool _hasImage;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                // Only a real change raises the notification, so assigning the same value again
                // does not refresh bound views.
                if (_isBusy != value)
                {
                    _isBusy = value;

                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }
        public bool HasImage
        {
            get
            {
                return _hasImage;
            }

            set
            {
                if (_hasImage != value)
                {
                    _hasImage = value;
                    OnPropertyChanged(nameof(HasImage));
                }
            }
        }
        #endregion

        public ObservableCollection<ImageStreamItem> Streams { get; set; } = new();
        /// <summary>
        /// True uses the camera and false uses the photo library, each asking for its own
        /// permission first and showing an alert if refused. Returns a freshly opened stream of the
        /// original file, not the downsized copy, or null when nothing was taken, the picker was
        /// cancelled or an exception was caught.
        /// </summary>
        public async Task<Stream> CaptureOrSelectImageAsync(bool Camera)
        {
            FileResult photo = null;

            try
            {
                if (Camera)
                {
                    if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
                    {
                        photo = await MediaPicker.CapturePhotoAsync();
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Permission Denied", "Camera access is required to take photos.", "OK");
                    }
                }
                else
                {
                    if (await Permissions.RequestAsync<Permissions.Photos>() == PermissionStatus.Granted)
                    {
                        photo = await MediaPicker.PickPhotoAsync();
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Permission Denied", "Photo access is required to take photos.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Capture photo error: {ex.Message}");

            }

            if (photo != null)
            {
                // Replacing rather than appending keeps Streams[0] the image that Submit uploads.
                if (Streams.Any()) { Streams.RemoveAt(0); }
                // Both streams are disposed when the method exits; the bytes survive because they
                // are copied into the item's own MemoryStream below.
                using var imageStream = await photo.OpenReadAsync();
                using Stream downsizedStream = await DownSizeImage(imageStream);
                Streams.Add(new ImageStreamItem()
                {
                    StreamOfImage = new MemoryStream(),
                    Caption = "Fuels Receipt",
                    Id = $"{Guid.NewGuid()}",
                    Uploaded = false
                });
                // Streams[^1] is the item just added. After the copy its position sits at the end,
                // which is why Submit rewinds it before reading.
                await downsizedStream.CopyToAsync(Streams[^1].StreamOfImage);
            }

            // HasImage follows the collection, so a cancelled capture leaves it true if an earlier
            // image is still stored.
            if (Streams.Count > 0)
            {
                HasImage = true;
            }
            else
            {
                HasImage = false;
            };

            if (photo != null)
            {
                // The file is opened again because imageStream has been read and disposed; the
                // caller owns this new stream.
                return await photo.OpenReadAsync();
            }
            return null;
        }

        /// <summary>
        /// Camera-only variant that leaves Streams untouched: returns a newly opened stream of the
        /// captured photo, or null when permission is refused, the capture is cancelled or it
        /// throws.
        /// </summary>
        public async Task<Stream?> SelectImageAsync()
        {
            FileResult photo = null;
            if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
            {
                try
                {
                    photo = await MediaPicker.CapturePhotoAsync();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Capture photo error: {ex.Message}");
                }

                if (photo != null)
                {
                    await photo.OpenReadAsync();
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Permission Denied", "Camera access is required to take photos.", "OK");
            }

            if (photo != null)
            {
                return await photo.OpenReadAsync();
            }
            return null;
        }

        /// <summary>
        /// On success returns an entity holding only the newly generated key; an empty collection,
        /// a failed response or an exception each return an empty FuelTransactionEntity instead of
        /// throwing.
        /// </summary>
        public async Task<FuelTransactionEntity> Submit()
        {
            IsBusy = true;
            try
            {
                if (Streams.Count == 0)
                {
                    Console.WriteLine("Image stream is not set.");
                    return new FuelTransactionEntity();
                }
                // Hidden while the upload runs; the finally block sets it again from the
                // collection count.
                HasImage = false;
                FuelTransactionEntity fueltransaction = new FuelTransactionEntity();

                // This key names the upload and is the navigation parameter; the transaction
                // placed in the data store comes from the response instead.
                fueltransaction.EmpTripFuelTransactionKey = Guid.NewGuid();
                Streams[0].StreamOfImage.Position = 0;
                ServiceResponse<FuelTransactionAIEntity> response;

                // The upload reads its own copy, leaving Streams[0] to be rewound and copied into
                // the data store after a success.
                MemoryStream memoryStream = new MemoryStream();
                await Streams[0].StreamOfImage.CopyToAsync(memoryStream);
                memoryStream.Position = 0;
                // The file name is the local time to the second with a .png suffix.
                response = await PipelineAppWebClient.Client.UploadFuelReceiptPictureAsync(memoryStream, fueltransaction.EmpTripFuelTransactionKey.ToString(), $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.png");
                

                if (response.Success)
                {
                    FuelTransactionAIEntity transaction = response.Data;
                    // The data store keeps a single receipt image, so earlier ones are cleared
                    // before the new one is added.
                    if (DataStore.GlobalData.PactInformation.FuelReceiptImages.Any()) { DataStore.GlobalData.PactInformation.FuelReceiptImages.Clear(); };
                    DataStore.GlobalData.PactInformation.FuelTransaction = (FuelTransactionEntity)transaction.FuelTransactionEntity.Clone();

                    // The caption counts from the current collection, so with one stored image it
                    // reads Image 2; the Id is the key of the transaction returned by the server.
                    DataStore.GlobalData.PactInformation.FuelReceiptImages.Add(new ImageStreamItem()
                    {
                        StreamOfImage = new MemoryStream(),
                        Caption = $"Image {Streams.Count + 1}",
                        Id = $"{DataStore.GlobalData.PactInformation.FuelTransaction.EmpTripFuelTransactionKey}",
                        Uploaded = true
                    });
                    // Rewound again because the copy into memoryStream left the position at the
                    // end.
                    Streams[0].StreamOfImage.Position = 0;
                    await Streams[0].StreamOfImage.CopyToAsync(DataStore.GlobalData.PactInformation.FuelReceiptImages[0].StreamOfImage);
                    await Navigation.NavigateToAsync<SubmissionsFuelReceiptViewModel>($"{fueltransaction.EmpTripFuelTransactionKey}" ?? "");
                    return fueltransaction;
                }
                await Shell.Current.DisplayAlert("Error", "Error processing image.", "Ok");

                return new FuelTransactionEntity();


            }
            catch (Exception ex)
            {
                Console.WriteLine($"Submit error: {ex.Message}");
                return new FuelTransactionEntity();

            }
            finally
            {
                // Runs on every exit, including the early returns and the catch, so HasImage ends
                // up matching whether an image is still stored.
                HasImage = Streams.Count > 0;
                IsBusy = false;
            }
        }
    }
}
