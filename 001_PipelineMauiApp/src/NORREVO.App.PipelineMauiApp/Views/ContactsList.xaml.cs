/*
 * Code-behind for a contacts list. It binds a ContactsViewModel created with the page and loads it
 * each time the page appears. Typed text filters the DevExpress list, and a contact popup opens
 * from a row tap or an info button.
 */
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.ViewModels;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ContactsList : ContentPage
{
    readonly ContactsViewModel viewModel = new ContactsViewModel();

    public ContactsList()
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await viewModel.OnAppearing();
    }

    void SearchTextChanged(object sender, EventArgs e)
    {
        // Single quotes are doubled so the text stays one quoted literal in the filter expression;
        // O'Neil becomes O''Neil.
        var text = ((TextEdit)sender).Text?.Trim().Replace("'", "''");
        // Null or empty text clears the filter. Otherwise a row passes if Name, Department or
        // JobTitle contains the text.
        collectionView.FilterString = string.IsNullOrEmpty(text) ? "" :
            $"Contains([Name], '{text}') OR Contains([Department], '{text}') OR Contains([JobTitle], '{text}')";
    }

    void OnInfoClick(object sender, EventArgs e)
    {
        if (sender is DevExpress.Maui.Core.DXButton button)
        {
            // The info button anchors the popup to itself and toggles it, so a second tap closes
            // it.
            viewModel.PlacementTarget = sender;
            viewModel.SelectedContact = button.CommandParameter as PipelineContactEntity;
            viewModel.IsOpenPopup = !viewModel.IsOpenPopup;
        }
    }

    void OnContactTapped(object sender, CollectionViewGestureEventArgs e)
    {
        if (e.Item is PipelineContactEntity contact)
        {
            // A row tap clears the anchor and always opens the popup.
            viewModel.PlacementTarget = null;
            viewModel.SelectedContact = contact;
            viewModel.IsOpenPopup = true;
        }
    }

    async void OnCallClick(object sender, EventArgs e)
    {
        await viewModel.CallSelected();
    }

    async void OnEmailClick(object sender, EventArgs e)
    {
        await viewModel.EmailSelected();
    }
}
