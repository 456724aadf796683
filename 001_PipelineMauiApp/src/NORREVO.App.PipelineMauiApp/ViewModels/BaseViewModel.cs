/*
 * Base classes for view models. BaseNotifyViewModel raises PropertyChanged when SetProperty stores
 * a new value. BaseViewModel adds busy and title state, a navigation accessor, an overridable
 * async initializer and a photo downsizing helper. It also has data store accessors that ask
 * DependencyService on every read. Subclasses expose bindable properties through SetProperty.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using SkiaSharp;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class BaseNotifyViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// When the default equality comparer finds the value unchanged, returns false and raises
    /// nothing. Otherwise stores the value, runs onChanged, then notifies, so onChanged already
    /// sees the new value.
    /// </summary>
    protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
    {
        if (EqualityComparer<T>.Default.Equals(backingStore, value))
            return false;

        backingStore = value;
        onChanged?.Invoke();
        OnPropertyChanged(propertyName);
        return true;
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class BaseViewModel : BaseNotifyViewModel
{
    bool isBusy;
    public bool IsBusy
    {
        get => isBusy;
        set => SetProperty(ref isBusy, value);
    }

    string title = string.Empty;
    public string Title
    {
        get => title;
        set => SetProperty(ref title, value);
    }

    /// <summary>
    /// Looked up in DependencyService on every access rather than held by the view model.
    /// </summary>
    public NavigationService Navigation => DependencyService.Get<NavigationService>();

    /// <summary>
    /// Completes at once unless a subclass overrides it.
    /// </summary>
    public virtual Task InitializeAsync(object parameter) => Task.CompletedTask;

    // a photo scaled to at most 1280 px on its longer side, as JPEG; a stream that is no image is passed on as it is
    protected async Task<Stream> DownSizeImage(Stream stream, int maxSide = 1280)
    {
        var original = new MemoryStream();
        // The whole input is copied into memory first, so when no resize is needed the same bytes
        // can be returned, rewound to position 0.
        await stream.CopyToAsync(original);
        original.Position = 0;
        // A null codec means the bytes are not a recognised image. Decoding is then skipped and
        // the copy is returned unchanged.
        using var codec = SKCodec.Create(new SKMemoryStream(original.ToArray()));
        using var bitmap = codec == null ? null : SKBitmap.Decode(codec);
        if (bitmap == null || Math.Max(bitmap.Width, bitmap.Height) <= maxSide)
            return original;

        // A 2560x1920 photo gives scale 0.5 and a 1280x960 result; the int casts truncate any
        // fraction.
        double scale = (double)maxSide / Math.Max(bitmap.Width, bitmap.Height);
        using var resized = bitmap.Resize(new SKImageInfo((int)(bitmap.Width * scale), (int)(bitmap.Height * scale)), new SKSamplingOptions(SKFilterMode.Linear));
        // If Resize returns null the unscaled bitmap is encoded instead, so the output is still
        // JPEG at quality 80.
        using var image = SKImage.FromBitmap(resized ?? bitmap);
        using var data = image.Encode(SKEncodedImageFormat.Jpeg, 80);
        return new MemoryStream(data.ToArray());
    }

    /// <summary>
    /// Each store accessor queries DependencyService on every read; no store instance is kept on
    /// the view model.
    /// </summary>
    public CostCodeLookUpDataStore CostCodeDataStore => DependencyService.Get<CostCodeLookUpDataStore>();
    public DoorAccessDataStore DoorAccessDataStore => DependencyService.Get<DoorAccessDataStore>();
    public EmpScheduleHolidaysDataStore EmpScheduleHolidaysDataStore => DependencyService.Get<EmpScheduleHolidaysDataStore>();
    public EmpScheduleStubDataStore EmpScheduleStubDataStore => DependencyService.Get<EmpScheduleStubDataStore>();
    public EquipmentDataStore EquipmentDataStore => DependencyService.Get<EquipmentDataStore>();
    public EquipStubDataStore EquipStubDataStore => DependencyService.Get<EquipStubDataStore>();
    public JobCostCodeRecentDatastore JobCostCodeRecentDatastore => DependencyService.Get<JobCostCodeRecentDatastore>();
    public JobLookUpDataStore JobLookUpDataStore => DependencyService.Get<JobLookUpDataStore>();
    public PayrollEntryPayPeriodSumDataStore PayrollEntryDataStore => DependencyService.Get<PayrollEntryPayPeriodSumDataStore>();
    public PayrollEntryDaySumDataStore PayrollEntryDaySumDataStore => DependencyService.Get<PayrollEntryDaySumDataStore>();
    public PayrollEntryItemsDataStore PayrollEntryItemsDataStore => DependencyService.Get<PayrollEntryItemsDataStore>();
    public PayrollSupervisorsDataStore PayrollSupervisorsDataStore => DependencyService.Get<PayrollSupervisorsDataStore>();
    public PipeMillProductionDataStore PipeMillProductionDataStore => DependencyService.Get<PipeMillProductionDataStore>();
    public PipelineMessageDataStore PipelineMessageDataStore => DependencyService.Get<PipelineMessageDataStore>();
    public PipelineQuestionOptionsDataStore PipelineQuestionOptionsDataStore => DependencyService.Get<PipelineQuestionOptionsDataStore>();
    public PipelineResponseQuestionDataStore PipelineResponseQuestionDataStore => DependencyService.Get<PipelineResponseQuestionDataStore>();
    public TimeApprovalDataStore TimeApprovalDataStore => DependencyService.Get<TimeApprovalDataStore>();
    public TimeApprovalSummaryDataStore TimeApprovalSummaryDataStore => DependencyService.Get<TimeApprovalSummaryDataStore>();
    public TimeOffRequestsDataStore TimeOffRequestsDataStore => DependencyService.Get<TimeOffRequestsDataStore>();
    public WorkSchedulerDataStore WorkSchedulerDataStore => DependencyService.Get<WorkSchedulerDataStore>();
}
