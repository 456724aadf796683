/*
 * Shows the contact list from a local data store and acts on the contact picked in a popup by
 * calling or emailing it. OnAppearing refills Contacts under the busy flag. CallSelected and
 * EmailSelected both close the popup first and fall back to alerts when data or device support is
 * missing.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class ContactsViewModel : BaseViewModel
{
    private readonly ContactDataStore contactDataStore = new ContactDataStore();
    private bool isOpenPopup;
    private object placementTarget;
    private PipelineContactEntity selectedContact;

    public ObservableCollection<PipelineContactEntity> Contacts { get; } = new ObservableCollection<PipelineContactEntity>();

    public bool IsOpenPopup
    {
        get => isOpenPopup;
        set => SetProperty(ref isOpenPopup, value);
    }

    public object PlacementTarget
    {
        get => placementTarget;
        set => SetProperty(ref placementTarget, value);
    }

    public PipelineContactEntity SelectedContact
    {
        get => selectedContact;
        set => SetProperty(ref selectedContact, value);
    }

    public ContactsViewModel()
    {
        Title = "Contacts";
    }

    public async Task OnAppearing(bool forceRefresh = false)
    {
        if (IsBusy)
            return;

        IsBusy = true;
        try
        {
            // forceRefresh passes straight to the store. The list is cleared only after the fetch
            // returns, so a thrown error keeps the old contacts.
            var items = await contactDataStore.GetItemsAsync(forceRefresh);
            Contacts.Clear();
            foreach (var item in items)
                Contacts.Add(item);
        }
        catch (Exception ex)
        {
            Crashes.LogException(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async Task CallSelected()
    {
        IsOpenPopup = false;
        // The dialer opens only for a non-blank number on a supported device; an unsupported
        // device also gets the no-number alert.
        if (SelectedContact?.Phone.IsNotNullOrEmptyOrWhitespace() == true && PhoneDialer.Default.IsSupported)
            PhoneDialer.Default.Open(SelectedContact.Phone);
        else
            await Shell.Current.DisplayAlert("Contacts", "No phone number for this contact", "OK");
    }

    public async Task EmailSelected()
    {
        IsOpenPopup = false;
        // A null SelectedContact makes the left side null, and null != false is true, so the email
        // counts as missing.
        if (SelectedContact?.Email.IsNullOrEmptyOrWhitespace() != false)
            await Shell.Current.DisplayAlert("Contacts", "No email address for this contact", "OK");
        else if (!Email.Default.IsComposeSupported)
            await Shell.Current.DisplayAlert("Error", "Email not supported on this device", "OK");
        else
            await Email.Default.ComposeAsync(new EmailMessage { To = new List<string> { SelectedContact.Email } });
    }
}
