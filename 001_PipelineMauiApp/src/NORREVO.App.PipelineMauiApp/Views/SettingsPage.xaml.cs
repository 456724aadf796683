/*
 * Shows a three-entry settings menu and opens the matching page when an entry is tapped. The page
 * is its own binding context, so the XAML binds to Items. The selection is cleared each time the
 * page appears, so no entry stays selected after returning from a pushed page.
 */
using DevExpress.Maui.CollectionView;
using NORREVO.App.PipelineMauiApp.Models;
using System.Collections.ObjectModel;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class SettingsPage : ContentPage
{
    public ObservableCollection<SettingAction> Items { get; set; }

    public SettingsPage()
    {
        InitializeComponent();

        Items = [
            new() { Title = "Update Profile", Icon = "\uE7FD", Action = SettingActionType.UpdateProfile },
            new() { Title = "Change Password", Icon = "\uE897", Action = SettingActionType.ChangePassword },
            new() { Title = "App Information", Icon = "\uE88E", Action = SettingActionType.AppInformation }
        ];

        // Items is filled before this point, so the bindings see the complete list as soon as the
        // context is set.
        BindingContext = this;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        collectionView.SelectedItem = null;
    }

    private async void OnItemTapped(object sender, EventArgs e)
    {
        // The target is read from the current selection, not from the event arguments. If nothing
        // is selected, or the selection is not a SettingAction, the tap does nothing. An Action
        // value without a case below also does nothing.
        if (collectionView.SelectedItem is SettingAction action)
        {
            switch (action.Action)
            {
                case SettingActionType.UpdateProfile:
                    await Navigation.PushAsync(new UpdateProfilePage());
                    break;
                case SettingActionType.ChangePassword:
                    await Navigation.PushAsync(new PasswordLoggedInPage());
                    break;
                case SettingActionType.AppInformation:
                    await Navigation.PushAsync(new AppInformationPage());
                    break;
            }
        }
    }
}
