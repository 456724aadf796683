/*
 * Keeps a shared in-memory cache of time sheet items and sends each add, update and delete to the
 * Pipeline server before it changes that cache. Writes go through SaveTimeSheetEntry or
 * RemoveTimeSheetSubItem and read the save level that comes back. An error level shows an alert,
 * and the local list changes only when the server reports the entry as saved, either fully or with
 * errors. Reads look in the cache first and fall back to EmployeeTimeItemsForDay, appending
 * whatever the server returns. GetItemsAsync and GetItems rebuild the whole cache from the days
 * that PayrollEntryDaySumDataStore lists when the cache is older than refreshMinutes, is empty, or
 * a refresh is forced.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Extensions.Logging;
using DevExpress.Maui.Editors;

namespace NORREVO.App.PipelineMauiApp.DataStore;
public class PayrollEntryItemsDataStore : IDataStore<TimeSheetItemEntity>
{
    /// <summary>
    /// This list is shared by every instance of the store, and the constructor replaces it, so
    /// creating a new store drops whatever the earlier one had cached.
    /// </summary>
    static List<TimeSheetItemEntity> entityItems;

    static double refreshMinutes = 30;
    /// <summary>
    /// This starts one day in the past, so the first GetItems call sees about 1440 elapsed minutes,
    /// which is above the 30 in refreshMinutes, and loads from the server.
    /// </summary>
    static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

    public PayrollEntryItemsDataStore()
    {
        entityItems = new List<TimeSheetItemEntity>();
    }

    public async Task<bool> AddItemAsync(TimeSheetItemEntity item)
    {
        //Send to server first:
        var resp = await PipelineAppWebClient.Client.SaveTimeSheetEntry(item);
        // A null response or a false Success is treated as a failed request and handled in the
        // else branch.
        if (resp != null && resp.Success == true)
        {
            // The save level decides the outcome. ErrorWithSaveSomewhere and Success both keep the
            // item locally, the first after warning the user, while ErrorDidNotSave leaves the
            // cache as it was and returns false.
            switch (resp?.Data?.ErrorSaveLevelFlagEnum)
            {
                case TimeEntrySaveErrorLevelFlag.ErrorWithSaveSomewhere:
                    await Shell.Current.DisplayAlert("Error", "Saved with errors. \n" + Error(resp?.Data?.ErrorSaveDescFlagEnum), "Ok");

                    entityItems.Add(item);
                    break;
                case TimeEntrySaveErrorLevelFlag.Success:
                    entityItems.Add(item);
                    break;
                case TimeEntrySaveErrorLevelFlag.ErrorDidNotSave:
                    await Shell.Current.DisplayAlert("Error", "Could not Save. \n" + Error(resp?.Data?.ErrorSaveDescFlagEnum), "Ok");

                    return await Task.FromResult(false);
            }
        }
        else
        {
            await Shell.Current.DisplayAlert("Error", "Issue with sending update request to Pipeline Server.", "Ok");
            return await Task.FromResult(false);
        }

        return await Task.FromResult(true);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        // Only the local cache is emptied, nothing is sent to the server, and the flag argument is
        // not read.
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    /// <summary>
    /// Finds the cached entry by SEmpTID; an SEmpTID that is not cached is handed to AddItemAsync,
    /// so an update also works as an insert.
    /// </summary>
    public async Task<bool> UpdateItemAsync(TimeSheetItemEntity item)
    {
        //Get the item to update here.
        var oldItem = entityItems.Where((TimeSheetItemEntity arg) => arg.SEmpTID == item.SEmpTID).FirstOrDefault();
        if (oldItem == null)
        {
            //Add the item if it does not exist...
            return await AddItemAsync(item);
        }

        //Update to the server first:
        var resp = await PipelineAppWebClient.Client.SaveTimeSheetEntry(item);
        if (resp != null && resp.Success == true)
        {
            switch (resp?.Data?.ErrorSaveLevelFlagEnum)
            {
                case TimeEntrySaveErrorLevelFlag.ErrorWithSaveSomewhere:
                    await Shell.Current.DisplayAlert("Error", "Saved with errors. \n" + Error(resp?.Data?.ErrorSaveDescFlagEnum), "Ok");

                    // Removing and then adding replaces the cached entry but moves it to the end
                    // of the list, so list order changes after updates.
                    entityItems.Remove(oldItem);
                    entityItems.Add(item);

                    break;
                case TimeEntrySaveErrorLevelFlag.Success:
                    entityItems.Remove(oldItem);
                    entityItems.Add(item);
                    break;
                case TimeEntrySaveErrorLevelFlag.ErrorDidNotSave:
                    await Shell.Current.DisplayAlert("Error", "Could not Save. \n" + Error(resp?.Data?.ErrorSaveDescFlagEnum), "Ok");

                    return await Task.FromResult(false);
            }
        }
        else
        {
            await Shell.Current.DisplayAlert("Error", "Issue with sending update request to Pipeline Server.", "Ok");
            return await Task.FromResult(false);
        }

        return await Task.FromResult(true);
    }

    public async Task<bool> DeleteItemAsync(string id)
    {
        // Looks up the cached entry by SEmpTID, because the server delete call takes the whole
        // entity rather than the id.
        var oldItem = entityItems.Where((TimeSheetItemEntity arg) => arg.SEmpTID == id).FirstOrDefault();

        //Delete to the server first:
        var resp = await PipelineAppWebClient.Client.RemoveTimeSheetSubItem(oldItem);
        if (resp.Success)
        {
            // Same three-way outcome as a save: both saved levels drop the item from the cache,
            // while ErrorDidNotSave keeps it and returns false.
            switch (resp.Data.ErrorSaveLevelFlagEnum)
            {
                case TimeEntrySaveErrorLevelFlag.ErrorWithSaveSomewhere:
                    await Shell.Current.DisplayAlert("Error", "Deleted with errors. \n" + Error(resp.Data.ErrorSaveDescFlagEnum), "Ok");

                    entityItems.Remove(oldItem);
                    break;
                case TimeEntrySaveErrorLevelFlag.Success:
                    entityItems.Remove(oldItem);
                    break;
                case TimeEntrySaveErrorLevelFlag.ErrorDidNotSave:
                    await Shell.Current.DisplayAlert("Error", "Could not delete. \n" + Error(resp.Data.ErrorSaveDescFlagEnum), "Ok");

                    return await Task.FromResult(false);
            }
        }
        else
        {
            await Shell.Current.DisplayAlert("Error", "Issue with sending delete request to Pipeline Server.", "Ok");
            return await Task.FromResult(false);
        }

        return await Task.FromResult(true);
    }

    public async Task<TimeSheetItemEntity> GetItemAsync(string id)
    {

        // Compares SEmpTID as a string against id; a cache hit skips the server entirely.
        var ret = await Task.FromResult(entityItems.Where((TimeSheetItemEntity s) => s.SEmpTID.ToString() == id).ToList());
        if (ret == null || ret.Count() == 0)
        {
            ret = new List<TimeSheetItemEntity>();
            // On a cache miss, id is sent to EmployeeTimeItemsForDay, and each returned item is
            // appended to both ret and the shared cache.
            var resp = await PipelineAppWebClient.Client.EmployeeTimeItemsForDay(id);
            if (resp.Success)
            {
                var items = new List<TimeSheetItemEntity>();
                items = new List<TimeSheetItemEntity>(await Task.Run(() =>
                {
                    return resp.Data;
                }));

                if (items.Count > 0)
                {
                    foreach (var s in items)
                    {
                        ret.Add(s);
                        entityItems.Add(s);
                    }
                }
            }
        }

        // The cache is queried again after the fetch, so the result is the first cached item whose
        // SEmpTID equals id, or null if no fetched item matched.
        ret = await Task.FromResult(entityItems.Where((TimeSheetItemEntity s) => s.SEmpTID.ToString() == id).ToList());
        if (ret.Count() > 0)
        {
            return ret[0];
        }

        return null;
    }

    public async Task<IEnumerable<TimeSheetItemEntity>> GetItemListAsync(string parentId)
    {
        //Filter the SEmpTID from the parentId which is the HEmpTID...
        var data = await Task.FromResult(entityItems.Where((TimeSheetItemEntity s) => s.HEmpTID.ToString() == parentId).ToList());

        //Check for empty data.
        if (data == null || data.Count() == 0)
        {
            //Try to fetch the data from the server if local is empty
            data = new List<TimeSheetItemEntity>();
            // An empty local match for this HEmpTID triggers a server fetch keyed by parentId. The
            // items are appended to the cache, so a second call for the same parent is served
            // locally.
            var resp = await PipelineAppWebClient.Client.EmployeeTimeItemsForDay(parentId);
            if (resp.Success)
            {
                var items = new List<TimeSheetItemEntity>();
                items = new List<TimeSheetItemEntity>(await Task.Run(() =>
                {
                    return resp.Data;
                }));

                if (items.Count > 0)
                {
                    foreach (var s in items)
                    {
                        data.Add(s);
                        entityItems.Add(s);
                    }
                }
            }

            return await Task.FromResult(data);
        }

        return await Task.FromResult(data);
    }

    public async Task<IEnumerable<TimeSheetItemEntity>> GetItemsAsync(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        // Day summaries are requested before the staleness check, so
        // PayrollEntryDaySumDataStore.GetItemsAsync runs on every call, even when the cached items
        // are returned unchanged.
        var daySumStore = new PayrollEntryDaySumDataStore();
        var lst = (await daySumStore.GetItemsAsync(false));

        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            // The cache is cleared and the timestamp reset before the loop, so a request whose
            // Success is false still counts as a refresh, and the cache then holds only the days
            // that answered.
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            foreach (var day in lst)
            {
                // Sends one request per day summary, keyed by that day's HEmpTID and awaited one
                // after another.
                var resp = await PipelineAppWebClient.Client.EmployeeTimeItemsForDay(day.HEmpTID);
                if (resp.Success)
                {
                    var items = new List<TimeSheetItemEntity>();
                    items = new List<TimeSheetItemEntity>(await Task.Run(() =>
                    {
                        return resp.Data;
                    }));

                    if (items.Count > 0)
                    {
                        foreach (var s in items)
                        {
                            entityItems.Add(s);
                        }
                    }
                }
            }
        }

        return await Task.FromResult(entityItems);
    }

    /// <summary>
    /// Blocking counterpart of GetItemsAsync: it applies the same staleness rule and rebuild, but
    /// waits on each server task through Result instead of awaiting it.
    /// </summary>
    public IEnumerable<TimeSheetItemEntity> GetItems(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        var daySumStore = new PayrollEntryDaySumDataStore();
        IEnumerable<TimeSheetDaySumEntity> lst = (daySumStore.GetItems(false));

        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            foreach (var day in lst)
            {
                var resp = PipelineAppWebClient.Client.EmployeeTimeItemsForDay(day.HEmpTID).Result;
                if (resp.Success)
                {
                    var items = new List<TimeSheetItemEntity>();
                    items = new List<TimeSheetItemEntity>(resp.Data);

                    if (items.Count > 0)
                    {
                        foreach (var s in items)
                        {
                            entityItems.Add(s);
                        }
                    }
                }
            }
        }

        return entityItems;
    }

    public async Task<IEnumerable<TimeSheetItemEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {
        var decode = alternativeID.Split("|");

        return await Task.FromResult(new List<TimeSheetItemEntity>());
    }

    /// <summary>
    /// Maps a save error flag to the text shown in alerts. A null flag gives "No error exists.",
    /// and any flag not listed falls to the unknown-error text, because the final else belongs only
    /// to the DayIsLockedError check.
    /// </summary>
    string Error(TimeEntrySaveErrorFlag? error)
    {
        if (error != null)
        {
            if (error == TimeEntrySaveErrorFlag.SuccessDayLinkedWithAnotherIdError)
            {
                return "Day already exists with another ID.";
            }
            if (error == TimeEntrySaveErrorFlag.UnauthorizedUserError)
            {
                return "User not autorized.";
            }
            if (error == TimeEntrySaveErrorFlag.EmployeeNotActiveError)
            {
                return "Employee not active.";
            }
            if (error == TimeEntrySaveErrorFlag.PayPeriodIsLockedError)
            {
                return "Pay period is locked.";
            }
            if (error == TimeEntrySaveErrorFlag.WeekAlreadyApprovedError)
            {
                return "Week has already been approved.";
            }
            if (error == TimeEntrySaveErrorFlag.EmployeeDayAlreadyApprovedError)
            {
                return "Day has already been approved.";
            }
            if (error == TimeEntrySaveErrorFlag.DayIsLockedError)
            {
                return "Day is locked by your manager.";
            }

            else
            {
                return "Unknown error. Please submit a support ticket.";
            }
        }

        return "No error exists.";
    }
}
