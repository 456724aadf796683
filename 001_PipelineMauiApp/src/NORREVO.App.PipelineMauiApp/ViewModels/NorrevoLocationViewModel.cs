/*
 * Loads location entities from the web client into an observable list for display, keeping only
 * those flagged Active and AttPersonal, ordered by BaseName. OnAppearing triggers the load, and
 * the popup and selection properties are plain bindable state.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class NorrevoLocationViewModel : BaseViewModel
{
    private bool isOpenPopup;
    private object placementTarget;
    private DispBaseEntity _selectedEntity;

    public bool IsOpenPopup
    {
        get { return isOpenPopup; }
        set { SetProperty(ref isOpenPopup, value); }
    }

    public object PlacementTarget
    {
        get { return placementTarget; }
        set { SetProperty(ref placementTarget, value); }
    }

    public DispBaseEntity SelectedEntity
    {
        get { return _selectedEntity; }
        set { SetProperty(ref _selectedEntity, value); }
    }

    public ObservableCollection<DispBaseEntity> AllLocations { get; private set; }

    public NorrevoLocationViewModel()
    {
        AllLocations = new ObservableCollection<DispBaseEntity>();
    }

    public async void OnAppearing()
    {
        await LoadLocations();
    }

    private async void VisitWebsite(DispBaseEntity item)
    {
        if (item == null)
            return;

        // A null item is ignored; otherwise the item's WebPageAddress opens in the system browser.
        await Task.Run(async () => await Browser.OpenAsync(item.WebPageAddress));
    }

    async Task LoadLocations()
    {
        var result = await PipelineAppWebClient.Client.AllLocations();

        // A null reply or null Data leaves the current list untouched rather than clearing it.
        if (result?.Data != null)
        {
            AllLocations.Clear();
            // Example: a location with Active 1 but AttPersonal 0 is dropped.
            var filteredResult = result.Data.Where(location => location.Active == 1 && location.AttPersonal == 1).OrderBy(location => location.BaseName);
            foreach (var location in filteredResult)
            {
                AllLocations.Add(location);
            }
        }
    }
}
