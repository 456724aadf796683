/*
 * Backs the public home page. LoadItemsCommand fills BasicItems with fixed entries, each with a
 * fresh Guid id, a header, a description and a web address. A tap, or a change to SelectedItem,
 * opens that entry's address in the system browser. OnAppearing sets HttpLink to the site's main
 * address and marks the view busy, and OnDisappearing clears HttpLink.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class HomeViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "HomePage";
    private BasicItem _selectedBasicItem;

    public HomeViewModel()
    {
        Title = "NORREVO Pipeline Home Page";
        BasicItems = new ObservableCollection<BasicItem>();
        // Loading is synchronous, so BasicItems is full by the time the command returns.
        LoadItemsCommand = new Command(() => ExecuteLoadItemsCommand());
        ItemTapped = new Command<BasicItem>(OnItemSelected);

    }

    string _httpLink = string.Empty;
    public string HttpLink
    {
        get => _httpLink;
        set => SetProperty(ref _httpLink, value);
    }

    public ObservableCollection<BasicItem> BasicItems { get; }
    public Command LoadItemsCommand { get; }
    public Command AddItemCommand { get; }
    public Command<BasicItem> ItemTapped { get; }


    /// <summary>
    /// Setting SelectedItem both stores the value and opens its link. Assigning null stores null,
    /// and OnItemSelected then returns without opening anything.
    /// </summary>
    public BasicItem SelectedItem
    {
        get => _selectedBasicItem;
        set
        {
            SetProperty(ref _selectedBasicItem, value);
            OnItemSelected(value);
        }
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
    }
    public void OnAppearing()
    {

        // IsBusy stays true after OnAppearing. In this class only the finally block of
        // ExecuteLoadItemsCommand sets it back to false.
        IsBusy = true;
        HttpLink = "https://www.company.example/";

    }
    public void OnDisappearing()
    {
        // HttpLink stays empty while the page is hidden, and the next OnAppearing sets it again.
        HttpLink = "";

    }

    void ExecuteLoadItemsCommand()
    {
        IsBusy = true;

        try
        {
            // Clearing first keeps repeated loads from duplicating the entries. The ids are new on
            // every load, so they do not carry over between loads.
            BasicItems.Clear();

            BasicItems.Add( new BasicItem { Id = Guid.NewGuid().ToString(), Header = "NORREVO Your Piling Source", Description1 = "Driven, helical, sheet. Design, supply, install. Concept to cap, start to finish, consider it handled", httpLink= "https://www.company.example/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Driven Piles", Description1 = "We have extensive experience with this type of piling, driving over 1.2 million steel pipe piles to-date", httpLink = "https://www.company.example/what-we-do/steel-driven-piling/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Helical Piles", Description1 = "NORREVO has been providing helical piling solutions for over 10 years", httpLink = "https://www.company.example/what-we-do/steel-helical-piling/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Sheet Piles", Description1 = "We specialize in steel sheet piling for deep excavations where soil retention is required", httpLink = "https://www.company.example/what-we-do/steel-sheet-piling/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Pile Design", Description1 = "Our in-house team of engineers create concepts tailored to your needs", httpLink = "https://www.company.example/what-we-do/pile-design/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Pile Supply", Description1 = "We’re proud to own and operate our very own independent piling pipe mill in North America", httpLink = "https://www.company.example/what-we-do/pile-manufacturing-supply/" });
            BasicItems.Add(new BasicItem { Id = Guid.NewGuid().ToString(), Header = "Pile Installation", Description1 = "Our proprietary and purpose-built equipment allow us to tackle tough terrain in remote locations, harsh climates, tight overhead spaces, and environmentally sensitive sites", httpLink = "https://www.company.example/what-we-do/pile-installation/" });
        }
        catch (Exception ex)
        {
            // Exceptions are only written to the debug output, and IsBusy is still reset in
            // finally.
            Debug.WriteLine(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async void OnAddItem(object obj)
    {
    }

    private async void OnItemSelected(BasicItem item)
    {

        if (item == null)
            return;


        // Browser.OpenAsync is run through Task.Run and awaited. Its bool result is returned from
        // the lambda but not used here.
        await Task.Run(async () =>
        {
            return await Browser.OpenAsync(item.httpLink, BrowserLaunchMode.SystemPreferred);
        });

    }



    public ICommand OpenWebCommand { get; }
}
