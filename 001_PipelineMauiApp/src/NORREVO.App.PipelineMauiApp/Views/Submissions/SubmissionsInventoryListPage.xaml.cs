/*
 * Lists equipment units for searching, with the page as its own binding context. OnAppearing loads
 * units from the DependencyService store, and the search box sets a filter on the collection view.
 */
using System.Collections.ObjectModel;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SubmissionsInventoryListPage : ContentPage
{
    public ObservableCollection<EquipStubEntity> Equipment { get; } = new ObservableCollection<EquipStubEntity>();

    private string _countText = string.Empty;
    public string CountText
    {
        get => _countText;
        set { _countText = value; OnPropertyChanged(); }
    }

    public SubmissionsInventoryListPage()
    {
        InitializeComponent();
        BindingContext = this;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        IsBusy = true;
        try
        {
            var items = await DependencyService.Get<EquipStubDataStore>().GetItemsAsync();
            Equipment.Clear();
            // Units numbered 0 are skipped. The "n0" format adds group separators, so 1234 shows
            // as "1,234 units" under an English culture.
            foreach (var item in items.Where(x => x.UnitNumber != 0).OrderBy(x => x.UnitPrefix).ThenBy(x => x.UnitNumber))
                Equipment.Add(item);
            CountText = $"{Equipment.Count:n0} units";
        }
        finally
        {
            IsBusy = false;
        }
    }

    void SearchTextChanged(object sender, EventArgs e)
    {
        // Doubling single quotes keeps the input inside the filter's quoted literal, so 10' pipe
        // becomes '10'' pipe'. Blank text clears the filter.
        var text = ((TextEdit)sender).Text?.Trim().Replace("'", "''");
        collectionView.FilterString = string.IsNullOrEmpty(text) ? "" : $"Contains([DispatchUnitWithDescription], '{text}')";
    }
}
