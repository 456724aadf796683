/*
 * Fills an observable list of door access capabilities from DoorAccessDataStore. A tap navigates
 * to DoorOpenViewModel with the tapped entry's CapabilityID. OnAppearing and GetItemAsync load the
 * list the same way and differ only in the boolean they pass to GetItemsAsync. Both set IsBusy
 * while they run, and both leave the list empty if loading throws, because Clear runs before the
 * fetch.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class DoorListViewModel : BaseViewModel
{
    public const string ViewName = "DoorListPage";

    public Command<DoorAccessCapabilitiesEntity> ItemTapped { get; }

    public DoorListViewModel()
    {
        Title = "Door/Gate Access List";
        ItemTapped = new Command<DoorAccessCapabilitiesEntity>(OnItemSelected);
    }

    public ObservableCollection<DoorAccessCapabilitiesEntity> doorItems { get; } = new ObservableCollection<DoorAccessCapabilitiesEntity>();

    async void OnItemSelected(DoorAccessCapabilitiesEntity item)
    {
        if (item == null)
            return;

        // The CapabilityID is the parameter handed to the door page, which looks the door up by
        // that id.
        await Navigation.NavigateToAsync<DoorOpenViewModel>(item.CapabilityID);
    }

    public async Task OnAppearing()
    {
        IsBusy = true;

        try
        {
            doorItems.Clear();
            var items = await DoorAccessDataStore.GetItemsAsync(false);
            foreach (var item in items)
            {
                doorItems.Add(item);
            }

        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }

    public async void GetItemAsync()
    {
        IsBusy = true;

        try
        {
            doorItems.Clear();
            var items = await DoorAccessDataStore.GetItemsAsync(true);
            foreach (var item in items)
            {
                doorItems.Add(item);
            }

        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
    }
}
