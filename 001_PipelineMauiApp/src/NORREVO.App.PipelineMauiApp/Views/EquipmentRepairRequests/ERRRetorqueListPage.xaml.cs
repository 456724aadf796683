/*
 * Shows the active tire retorques fetched from the web client in a filterable list and opens a
 * submit page for the tapped entry. Each time the page appears, the shared bound collection is
 * cleared and refilled; the search box turns its text into a filter string on the collection view.
 */
using System.Collections.ObjectModel;
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERRRetorqueListPage : ContentPage
{
    /// <summary>
    /// The instance is created once and only cleared and refilled, so the bound list follows those
    /// changes.
    /// </summary>
    public ObservableCollection<TireRetorqueWithEqUnitEntity> TireRetorques { get; set; }

    public ERRRetorqueListPage()
    {
        InitializeComponent();
        TireRetorques = new ObservableCollection<TireRetorqueWithEqUnitEntity>();
        BindingContext = this;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await LoadRetorques();
    }

    private async Task LoadRetorques()
    {
        var response = await PipelineAppWebClient.Client.ActiveTireRetorques();
        // A null response leaves the current list as it is.
        if (response != null)
        {
            Console.WriteLine($"Number of retorques loaded: {response.Data.Count}");
            TireRetorques.Clear();
            foreach (var Retorque in response.Data)
            {
                TireRetorques.Add(Retorque);
            }
        }
    }

    void SearchTextChanged(object sender, EventArgs e)
    {
        // Doubling single quotes keeps the text inside the quoted filter literal, so O'Neil
        // becomes O''Neil.
        var s = ((TextEdit)sender).Text?.Replace("'", "''");
        collectionView.FilterString = "Contains([DisplayText], '" + s + "')";
    }
    private async void OnItemTapped(object sender, CollectionViewGestureEventArgs e){
        var item = e.Item as TireRetorqueWithEqUnitEntity;

        await Navigation.PushAsync(new ERRRetorqueSubmitPage(item));
    }
}
