/*
 * Backs a fuel receipt form in a MAUI app. It fills two equipment pickers from EquipStubDataStore.
 * When the route supplies an id that matches the transaction stashed in
 * GlobalData.PactInformation, it loads that transaction and its receipt image instead of a blank
 * one. It checks the form fields, sends the transaction through PipelineAppWebClient and uploads
 * the single receipt image under the transaction's key. ApplyQueryAttributes must set
 * _transactionID before OnAppearing compares it, and OnAppearing's HandedID flag later decides
 * whether submitting creates a new record or updates the stashed one.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.Pipeline.HttpClient;
using DevExpress.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Grid = Microsoft.Maui.Controls.Grid;
using System.Web;
using System.Linq;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

/// <summary>
/// Pages bind to the properties declared with SetProperty, and the bound view sees their changes.
/// Fields and auto-properties such as HandedID, HandedImage and FuelUnit change without any
/// notification.
/// </summary>
public class SubmissionsFuelReceiptViewModel : BaseViewModel, IQueryAttributable
{
    /// <summary>
    /// L is litres and G is gallons. The constructor picks the default, and SubmitFuelReceipt
    /// converts G amounts before saving.
    /// </summary>
    public enum FuelUnitEnum { L, G }
    public List<string> Providers { get; }
    public ObservableCollection<EquipStubEntity> EquipStubList { get; set; }
    public ObservableCollection<EquipStubEntity> EquipStubTransferFromList { get; set; }
    public List<FuelUnitEnum> FuelUnits { get; set; }
    /// <summary>
    /// MinDate and MaxDate are fixed when the view model is built. CheckTransferData works out its
    /// own six-month and one-day limits from DateTime.Now each time it runs.
    /// </summary>
    public DateTime MinDate { get; set; } = DateTime.Now.AddMonths(-6);
    public DateTime MaxDate { get; set; } = DateTime.Now.AddDays(1);
    public List<string> PersonalEquipment { get; set; }
    public ObservableCollection<FuelReceiptItem> ReceiptsList { get; private set; }
    /// <summary>
    /// The constructor replaces this with a Clone of the caller's entity. OnAppearing may replace
    /// it again with a Clone of the stashed transaction.
    /// </summary>
    private FuelTransactionEntity _transaction = new FuelTransactionEntity();
    /// <summary>
    /// OnAppearing sets this to true only when the stashed transaction's key equals the route id.
    /// SubmitFuelReceipt then keeps that key and sends IsNew false, so the save updates the record
    /// instead of creating one.
    /// </summary>
    public bool HandedID = false;
    public bool HandedImage = false;
    public FuelTransactionEntity Transaction
    {
        get => _transaction;
        set => SetProperty(ref _transaction, value);
    }
    private bool _hasOdometer = false;
    public bool HasOdometer
    {
        get => _hasOdometer;
        set => SetProperty(ref _hasOdometer, value);
    }
    private bool _hasHourMeter = false;
    public bool HasHourMeter
    {
        get => _hasHourMeter;
        set => SetProperty(ref _hasHourMeter, value);
    }
    private bool _hasOdometerSecondEq = false;
    public bool HasOdometerSecondEq
    {
        get => _hasOdometerSecondEq;
        set => SetProperty(ref _hasOdometerSecondEq, value);
    }
    private bool _submitEnabled = false;
    public bool SubmitEnabled
    {
        get => _submitEnabled;
        set => SetProperty(ref _submitEnabled, value);
    }

    private string _eqOdometerText = string.Empty;
    public string EqOdometerText
    {
        get => _eqOdometerText;
        set => SetProperty(ref _eqOdometerText, value);
    }
    private string _eqHourMeterText = string.Empty;
    public string EqHourMeterText
    {
        get => _eqHourMeterText;
        set => SetProperty(ref _eqHourMeterText, value);
    }
    private bool _showImageButton = true;
    public bool ShowImageButton
    {
        get => _showImageButton;
        set => SetProperty(ref _showImageButton, value);
    }
    private bool _showImage = false;
    public bool ShowImage
    {
        get => _showImage;
        set => SetProperty(ref _showImage, value);
    }
    /// <summary>
    /// Holds the url-decoded "id" route value from ApplyQueryAttributes. An empty value stops
    /// OnAppearing from loading the stashed transaction.
    /// </summary>
    private string _transactionID = string.Empty;
    /// <summary>
    /// Both places that add an item first remove index 0 if present, so the list holds at most one
    /// image. Uploaded false marks a newly picked photo that still has to be sent.
    /// </summary>
    public ObservableCollection<ImageStreamItem> Streams { get; set; } = new ObservableCollection<ImageStreamItem>();

    private string statusText = string.Empty;
    public string StatusText { get => statusText; set => SetProperty(ref statusText, value); }
    private string statusIcon = string.Empty;
    public string StatusIcon { get => statusIcon; set => SetProperty(ref statusIcon, value); }
    private Color statusIconColor = Colors.Grey;
    public Color StatusIconColor { get => statusIconColor; set => SetProperty(ref statusIconColor, value); }
    private bool _isSaving = false;
    public bool IsSaving
    {
        get => _isSaving;
        set => SetProperty(ref _isSaving, value);
    }

    private bool _showStatus = false;
    public bool ShowStatus
    {
        get => _showStatus;
        set => SetProperty(ref _showStatus, value);
    }
    public FuelUnitEnum FuelUnit { get; set; }

    public SubmissionsFuelReceiptViewModel(FuelTransactionEntity transaction)
    {
        // Provider names are sorted alphabetically for the picker.
        Providers = FuelTransactionEntity.ProviderChoices().OrderBy(x => x).ToList();
        EquipStubList = new ObservableCollection<EquipStubEntity>();
        EquipStubTransferFromList = new ObservableCollection<EquipStubEntity>();
        FuelUnits = new List<FuelUnitEnum> { FuelUnitEnum.L, FuelUnitEnum.G };
        // A hyphen in the employee's home postal code selects litres as the default unit. Any
        // other postal code selects gallons.
        if (NORREVO.App.PipelineMauiApp.DataStore.GlobalData.PactInformation.Employee.HomePostalCode.Contains("-"))
        {
            FuelUnit = FuelUnitEnum.L;
        }
        else
        {
            FuelUnit = FuelUnitEnum.G;
        }
        PersonalEquipment = new List<string> { "Not NORREVO Owned - Rental", "Not NORREVO Owned - Personal", "Not NORREVO Owned - Subcontractor" };
        ReceiptsList = new ObservableCollection<FuelReceiptItem>();
        // Cloning keeps the caller's entity apart from the form, so form edits are not written
        // back into it.
        Transaction = (FuelTransactionEntity)transaction.Clone();
    }

    /// <summary>
    /// This is async void, so callers cannot await it or see its exceptions. Equipment loads first
    /// so the lists are filled before ValidateData runs.
    /// </summary>
    public async void OnAppearing()
    {
        await LoadEquipment();
        // Both flags are reset on every appearance so a match from an earlier visit cannot carry
        // over.
        HandedID = false;
        HandedImage = false;
        if (GlobalData.PactInformation.FuelTransaction != null && _transactionID.IsNotNullOrEmptyOrWhitespace())
        {
            // The Guid key is compared as a string with the decoded route id.
            if (GlobalData.PactInformation.FuelTransaction.EmpTripFuelTransactionKey.ToString() == _transactionID)
            {
                this.Transaction = (FuelTransactionEntity)GlobalData.PactInformation.FuelTransaction.Clone();
                HandedID = true;
                if (GlobalData.PactInformation.FuelReceiptImages.Any())
                {
                    // The image is taken only when the first stored receipt image carries the same
                    // key as the transaction.
                    if (GlobalData.PactInformation.FuelReceiptImages[0].Id == GlobalData.PactInformation.FuelTransaction.EmpTripFuelTransactionKey.ToString())
                    {
                        if(Streams.Any())
                        {
                            Streams.RemoveAt(0);
                        }
                        // Removing the old item first makes Count 0 here, so the caption is always
                        // "Image 1". Uploaded true means SubmitFuelReceipt neither re-uploads this
                        // image nor sets ReceiptAttached for it.
                        Streams.Add(new ImageStreamItem
                        {
                            StreamOfImage = new MemoryStream(),
                            Caption = $"Image {Streams.Count + 1}",
                            Id = GlobalData.PactInformation.FuelTransaction.EmpTripFuelTransactionKey.ToString(),
                            Uploaded = true
                        });
                        // The source stream is rewound before copying. The copy leaves the
                        // destination at its end, and UploadImageAsync rewinds it before sending.
                        GlobalData.PactInformation.FuelReceiptImages[0].StreamOfImage.Position = 0;
                        await GlobalData.PactInformation.FuelReceiptImages[0].StreamOfImage.CopyToAsync(Streams[0].StreamOfImage);
                        HandedImage = true;
                    }
                }
            }
        }
        // Provider and transfer-to are not required here. The call only sets SubmitEnabled and the
        // status fields for the loaded data.
        await ValidateData(false, false);
    }
    /// <summary>
    /// Both lists start with the same three non-owned placeholder entries, whose unit number and
    /// EqID hold the same text. Then come the store's stubs, without UnitNumber 0, sorted by prefix
    /// and then number. The transfer-from list also keeps only stubs with CanTransferFuelFrom. A
    /// null result from the store leaves both lists unchanged.
    /// </summary>
    public async Task LoadEquipment()
    {
        var equipStubs = await EquipStubDataStore.GetItemsAsync();
        if (equipStubs != null)
        {
            EquipStubList.Clear();
            EquipStubList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Rental", EqID = "Non NORREVO Owned - Rental", HasHourMeter = false, HasOdometer = false });
            EquipStubList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Personal", EqID = "Non NORREVO Owned - Personal", HasHourMeter = false, HasOdometer = false });
            EquipStubList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Subcontractor", EqID = "Non NORREVO Owned - Subcontractor", HasHourMeter = false, HasOdometer = false });
            foreach (EquipStubEntity equipStubEntity in equipStubs.Where(x => x.UnitNumber != 0).ToList().OrderBy(x => x.UnitPrefix).ThenBy(x => x.UnitNumber).ToList())
            {
                EquipStubList.Add((EquipStubEntity)equipStubEntity.Clone());
            }
            EquipStubTransferFromList.Clear();
            EquipStubTransferFromList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Rental", EqID = "Non NORREVO Owned - Rental", HasHourMeter = false, HasOdometer = false });
            EquipStubTransferFromList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Personal", EqID = "Non NORREVO Owned - Personal", HasHourMeter = false, HasOdometer = false });
            EquipStubTransferFromList.Add(new EquipStubEntity { NORREVOUnitNo = "Non NORREVO Owned - Subcontractor", EqID = "Non NORREVO Owned - Subcontractor", HasHourMeter = false, HasOdometer = false });
            foreach (EquipStubEntity equipStubEntity in equipStubs.Where(x => x.UnitNumber != 0 && x.CanTransferFuelFrom).OrderBy(x => x.UnitPrefix).ThenBy(x => x.UnitNumber).ToList())
            {
                EquipStubTransferFromList.Add((EquipStubEntity)equipStubEntity.Clone());
            }
        }
    }
    /// <summary>
    /// This is async void. Receipts are shown newest receipt date first, and ties are ordered by
    /// newest created date. A null response leaves the current list in place.
    /// </summary>
    public async void LoadReceipts()
    {
        var response = await PipelineAppWebClient.Client.MyFuelTransactions();
        if (response != null)
        {
            ReceiptsList.Clear();
            foreach (FuelTransactionEntity fuelTransactionEntity in response.Data.OrderByDescending(x => x.ReceiptDate).ThenByDescending(x => x.CreatedDate).ToList())
            {
                ReceiptsList.Add(new FuelReceiptItem(fuelTransactionEntity));
            }
        }
    }
    /// <summary>
    /// This returns false without calling the server when no stream is waiting for upload. Because
    /// Streams holds at most one item, index 0 is that waiting image. The file name is the local
    /// time in yyyy-MM-dd-HH-mm-ss form with a .png extension.
    /// </summary>
    public async Task<bool> UploadImageAsync(string key)
    {
        if (Streams.Where(x => !x.Uploaded).ToList().Count() == 0) { return false; }
        try
        {
            // Rewinding is needed because the earlier CopyToAsync left this stream at its end.
            // Without it the upload would send no bytes.
            Streams[0].StreamOfImage.Position = 0;

            ServiceResponse<bool> response = await PipelineAppWebClient.Client
                .UploadFuelReceiptAsync(Streams[0].StreamOfImage, key, $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.png");
            return response.Success;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Upload image error: " + ex.Message);
            return false;
        }
    }
    /// <summary>
    /// Each failed check appends a line to msg. For example, a missing receipt date plus a
    /// FuelAmount of 0 gives two lines joined by one newline, sets SubmitEnabled false and sets
    /// ShowStatus true. The icon and colour are set to red every time, but they only show while
    /// ShowStatus is true. Nothing here awaits, so the method finishes synchronously.
    /// </summary>
    public async Task<string> ValidateData(bool RequiresFuelProvider, bool RequiresTransferToEquipment)
    {
        string msg = string.Empty;
        if (!Transaction.ReceiptDate.HasValue)
        {
            // A separator is added only when msg already has text, so the result never starts with
            // a newline.
            msg += (msg.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Reciept Date Required";
        }
        if (RequiresFuelProvider && Transaction.Provider.IsNullOrEmptyOrWhitespace())
        {
            msg += (msg.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Provider Required";
        }
        if (Transaction.EquipmentUnitNo.IsNullOrEmptyOrWhitespace())
        {
            msg += (msg.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Equipment Number Required";
        }
        if (Transaction.FuelAmount <= 0)
        {
            msg += (msg.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Fuel Liters/Gallons Required";
        }
        if (RequiresTransferToEquipment)
        {
            if (Transaction.TransferTo.IsNullOrEmptyOrWhitespace())
            {
                msg += (msg.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Transfer To Equipment Required";
            }
        }
        if (msg.IsNullOrEmptyOrWhitespace())
        {
            SubmitEnabled = true;
            ShowStatus = false;
        }
        else
        {
            SubmitEnabled = false;
            ShowStatus = true;
        }
        StatusText = msg;
        StatusIcon = "\ue002";
        StatusIconColor = Colors.Red;
        return msg;
    }
    /// <summary>
    /// Both modes search EquipStubList, not the transfer-from list. The primary mode matches
    /// EquipmentUnitNo and UseSecondary matches TransferTo. In either mode a match writes its EqID
    /// to Transaction.EquipmentId and drives the shared HasHourMeter and HasOdometer flags. With no
    /// match, or a blank EqID, both flags become false and the label texts keep their old values.
    /// </summary>
    public async Task CheckEquipmentItems(bool UseSecondary = false)
    {
        EquipStubEntity? stub = null;
        if (!UseSecondary)
        {
            stub = EquipStubList.Where(x => x.NORREVOUnitNo == Transaction.EquipmentUnitNo).FirstOrDefault();
        }
        else
        {
            stub = EquipStubList.Where(x => x.NORREVOUnitNo == Transaction.TransferTo).FirstOrDefault();
        }
        if (stub != null && stub.EqID.IsNotNullOrEmptyOrWhitespace())
        {
            Transaction.EquipmentId = stub.EqID;
            HasHourMeter = stub.HasHourMeter;
            HasOdometer = stub.HasOdometer;
            EqHourMeterText = $"Hour Meter For {stub.NORREVOUnitNo}";
            EqOdometerText = $"Odometer For {stub.NORREVOUnitNo}";
        }
        else
        {
            HasHourMeter = false;
            HasOdometer = false;
        }
    }

    /// <summary>
    /// A failed response shows the server message, or an empty string when it is null, and returns
    /// false. An exception is logged and also returns false. The finally block clears IsBusy on
    /// every exit, including calls from DeleteFuelReceipt, which never set it.
    /// </summary>
    public async Task<bool> SaveFuelTransaction(FuelTransactionEntity trans)
    {
        try
        {
            ServiceResponse<FuelTransactionEntity> response = await PipelineAppWebClient.Client.SaveFuelTransaction(trans);
            if (response.Success)
            {
                return true;
            }
            else
            {
                await Shell.Current.DisplayAlert("Error", response.Message == null ? "" : response.Message, "Ok");
                return false;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
            return false;
        }
        finally
        {
            this.IsBusy = false;
        }
    }
    public async Task<bool> SubmitFuelReceipt()
    {
        // IsBusy blocks a second submit while one is running. A blocked call returns false without
        // touching any state.
        if (this.IsBusy) { return false; }
        this.IsBusy = true;
        SubmitEnabled = false;
        IsSaving = true;
        StatusText = "Saving...";
        StatusIcon = "\ue161";
        StatusIconColor = Colors.Green;
        ShowStatus = true;
        var fuelAmount = Transaction.FuelAmount; // kept as typed, so a resubmit converts it only once
        try
        {
            // Gallon amounts are multiplied by 3.78541, the number of litres in a US gallon, so
            // the server always receives litres. For example, 10 G is saved as 37.8541, while 10 L
            // is saved as 10.
            Transaction.FuelAmount = FuelUnit == FuelUnitEnum.L ? Transaction.FuelAmount :
                            Transaction.FuelAmount * 3.78541; // google conversion
            // The employee fields come from the signed-in employee in GlobalData, not from the
            // form.
            Transaction.EmpID = GlobalData.PactInformation.Employee.EmployeeID;
            Transaction.EmployeeDisplayName = GlobalData.PactInformation.Employee.Name;
            Transaction.InSlipTank = false;
            Transaction.EntryType = FuelTransactionEntryType.Mobile;
            // The type starts at 0 and becomes 1 below when a TransferTo unit is given.
            Transaction.TransactionType = 0;
            // Without a handed-over transaction, each submit gets a fresh Guid key and IsNew true.
            // A resubmit after a failure therefore also uses a new key.
            if (!HandedID)
            {
                Transaction.EmpTripFuelTransactionKey = Guid.NewGuid();
                Transaction.IsNew = true;
            }
            else
            {
                Transaction.IsNew = false;
            }

            if (Transaction.EquipmentUnitNo.IsNotNullOrEmptyOrWhitespace())
            {
                // If no stub matches the unit number, FirstOrDefault returns null. The resulting
                // exception is caught below and the method returns false.
                Transaction.EquipmentId = EquipStubList.Where(x => x.NORREVOUnitNo == Transaction.EquipmentUnitNo).FirstOrDefault().EqID;
            }
            if (Transaction.TransferTo.IsNotNullOrEmptyOrWhitespace())
            {
                Transaction.TransferToEqID = EquipStubList.Where(x => x.NORREVOUnitNo == Transaction.TransferTo).FirstOrDefault().EqID;
                Transaction.TransactionType = 1;
            }
            // Meter readings are cleared when the selected equipment has no such meter, so values
            // typed for an earlier selection are not saved.
            if (!HasHourMeter)
            {
                Transaction.HourMeter = null;
            }
            if (!HasOdometer)
            {
                Transaction.Odometer = null;
            }
            // ReceiptAttached is set before saving, based only on whether an image is waiting. It
            // stays set even if the later upload fails.
            if (Streams.Where(x => !x.Uploaded).ToList().Count() > 0)
            {
                Transaction.ReceiptAttached = true;
            }

            // The image upload runs only after a successful save and uses that save's
            // EmpTripFuelTransactionKey.
            if (await SaveFuelTransaction(Transaction))
            {

                if (Streams.Where(x => !x.Uploaded).ToList().Count() > 0)
                {
                    if (await UploadImageAsync(Transaction.EmpTripFuelTransactionKey.ToString()))
                    {
                        Console.WriteLine("Image uploaded successfully.");
                    }
                    else
                    {
                        Console.WriteLine("Failed to upload image.");
                        // An upload failure still returns true because the transaction itself was
                        // saved. The user is told only the image is missing.
                        await Shell.Current.DisplayAlert("Error", $"Image Failed to upload.\nFuel Transaction data was submitted successfuly.", "Ok");
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
            return false;
        }
        finally
        {
            // The finally block runs after success, failure and exceptions alike. SubmitEnabled is
            // set back to true here whether or not the form would pass validation.
            Transaction.FuelAmount = fuelAmount;
            SubmitEnabled = true;
            this.IsBusy = false;
            IsSaving = false;
            ShowStatus = false;
        }
    }
    /// <summary>
    /// Deletion goes through the normal save path. A new entity filled by CopyFrom is marked
    /// IsDeleted and IsNew false, and the flags are set on that new entity, not on the receipt
    /// passed in.
    /// </summary>
    public async Task<bool> DeleteFuelReceipt(FuelTransactionEntity receipt)
    {
        try
        {
            FuelTransactionEntity trans = new FuelTransactionEntity();
            trans.CopyFrom(receipt);
            trans.IsDeleted = true;
            trans.IsNew = false;
            return await SaveFuelTransaction(trans);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
            return false;
        }
    }
    /// <summary>
    /// This checks the transfer form. The date checks assign to result rather than append, and they
    /// come first, so a date message is always the first line. A future date replaces the "Date
    /// Error" text. For example, a valid date with an empty TransferTo and FuelAmount 0 returns two
    /// lines and sets SubmitEnabled false. Only SubmitEnabled is updated here, not the status
    /// fields.
    /// </summary>
    public async Task<string> CheckTransferData()
    {

        try
        {
            string result = string.Empty;
            if (!Transaction.ReceiptDate.HasValue || Transaction.ReceiptDate < DateTime.Now.AddMonths(-6))
            {
                result = "Date Error";
            }
            // With a null ReceiptDate this lifted comparison is false, so only the "Date Error"
            // set above applies.
            if (Transaction.ReceiptDate > DateTime.Now.AddDays(1))
            {
                result = "Date Error - Time travel doesn't exist, you can't enter for dates in the future.";
            }
            // The same-unit check is skipped for non-owned placeholders, matched
            // case-insensitively by the "NON NORREVO OWNED" text.
            if (Transaction.EquipmentUnitNo.IsNotNullOrEmptyOrWhitespace() && !Transaction.EquipmentUnitNo.ToUpper().Contains("NON NORREVO OWNED"))
            {
                if (Transaction.EquipmentUnitNo == Transaction.TransferTo)
                {
                    result += (result.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Transfer From Unit can not be the same as Transfer To Unit";
                }
            }
            if (Transaction.EquipmentUnitNo.IsNullOrEmptyOrWhitespace())
            {
                result += (result.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Transfer From Equipment Missing";
            }
            if (Transaction.TransferTo.IsNullOrEmptyOrWhitespace())
            {
                result += (result.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Transfer To Equipment Missing";
            }
            if (Transaction.FuelAmount <= 0)
            {
                result += (result.IsNotNullOrEmptyOrWhitespace() ? "\n" : "") + "Fuel Amount Missing";
            }
            if (result.IsNullOrEmptyOrWhitespace())
            {
                SubmitEnabled = true;
            }
            else
            {
                SubmitEnabled = false;
            }
            return await Task.FromResult(result);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
            return "Error";
        }
    }
    /// <summary>
    /// The method asks for camera or photo-library permission first. A denial shows an alert and
    /// leaves photo null. A cancelled pick also returns null.
    /// </summary>
    public async Task<Stream?> CaptureOrSelectImageAsync(bool Camera)
    {
        FileResult? photo = null;
        try
        {
            if (Camera)
            {
                if (await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.Camera>() == PermissionStatus.Granted)
                {
                    // Take a photo
                    photo = await MediaPicker.CapturePhotoAsync();
                }
                else
                {
                    // Permission is not granted, show a message or handle accordingly
                    await Shell.Current.DisplayAlert("Permission Denied", "Camera access is required to take photos.", "OK");
                }
            }
            else
            {
                if (await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.Photos>() == PermissionStatus.Granted)
                {
                    // Select a photo
                    photo = await MediaPicker.PickPhotoAsync();
                }
                else
                {
                    // Permission is not granted, show a message or handle accordingly
                    await Shell.Current.DisplayAlert("Permission Denied", "Photo access is required to take photos.", "OK");
                }
            }
        }
        catch (Exception ex)
        {
            // Handle permission request exception (optional)
            Console.WriteLine("Capture photo error: " + ex.Message);
        }

        // A picked photo replaces any existing image. The stored copy is the DownSizeImage result,
        // marked Uploaded false so SubmitFuelReceipt will upload it.
        if (photo != null)
        {
            if (Streams.Any())
            {
                Streams.RemoveAt(0);
            }
            // OpenReadAsync and DownSizeImage run outside the try block, so their exceptions reach
            // the caller.
            Stream stream = await photo.OpenReadAsync();
            Stream streamRet = await DownSizeImage(stream);
            Streams.Add(new ImageStreamItem
            {
                StreamOfImage = new MemoryStream(),
                Caption = $"Image {Streams.Count + 1}",
                Id = Guid.NewGuid().ToString(),
                Uploaded = false
            });
            // The copy leaves the new MemoryStream at its end. UploadImageAsync rewinds it before
            // sending.
            await streamRet.CopyToAsync(Streams[Streams.Count - 1].StreamOfImage);
        }
        if (photo != null)
        {
            // The file is opened again, so the caller gets a separate stream of the picked file,
            // not the downsized copy kept in Streams.
            return await photo.OpenReadAsync();
        }
        return null;
    }
    /// <summary>
    /// Shell calls this with the route's query values. Only "id" is read and url-decoded. A query
    /// without it keeps the previous _transactionID.
    /// </summary>
    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query.ContainsKey("id"))
        {
            _transactionID = HttpUtility.UrlDecode(query["id"] as string);
        }
    }

}
