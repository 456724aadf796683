/*
 * Lists equipment categories, filters them as the user types, and on a tap loads that category's
 * equipment from the web client and opens a list page carrying the constructor's action type.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.ViewModels.EquipmentRepairRequest;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERREquipmentCategoriesPage : ContentPage
{
    ERREquipmentViewModel viewModel;
    string _actionType = string.Empty;

    public ERREquipmentCategoriesPage(string ActionType)
    {
        InitializeComponent();
        BindingContext = viewModel = new ERREquipmentViewModel();
        _actionType = ActionType;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        viewModel.OnAppearing();
    }

    void SearchTextChanged(object sender, EventArgs e)
    {
        var text = ((DevExpress.Maui.Editors.TextEdit)sender).Text;
        // Doubling single quotes keeps typed text inside the filter's string literal, so O'Neil
        // becomes O''Neil; null text interpolates as an empty pattern.
        var escaped = text?.Replace("'", "''");
        collectionView.FilterString = $"Contains([Description], '{escaped}')";
    }

    async void OnCategorySelected(object sender, CollectionViewGestureEventArgs e)
    {
        var selected = e.Item as EquipCategoryEntity;

        var response = await PipelineAppWebClient.Client.EquipmentInCategory(selected.EquipCategoryKey.ToString());
        // On failure nothing happens and the user stays on this page.
        if (response.Success)
        {
            await Navigation.PushAsync(new ERREquipmentListPage(response.Data, _actionType));
        }
    }
}
