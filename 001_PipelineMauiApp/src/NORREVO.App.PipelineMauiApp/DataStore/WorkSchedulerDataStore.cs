/*
 * Caches the employee's work schedules in a static list shared by all instances and refills it
 * from PipelineAppWebClient when the cache is stale, empty or a refresh is forced. GetItemsAsync
 * and GetItems follow the same path: clear the cache, stamp the refresh time, fetch, copy the
 * data, then run processItems before swapping in the new list. processItems deserializes each
 * entry and normalizes employee text fields. Add, update and delete only touch the local cache.
 * The constructor resets the shared list, so creating an instance empties the cache for every
 * instance.
 */
using NORREVO.Entities;

using NORREVO.App.PipelineMauiApp.Services;

using System.Net.NetworkInformation;
using Microsoft.Maui.Controls;
namespace NORREVO.App.PipelineMauiApp.DataStore;

public   class   WorkSchedulerDataStore : IDataStore<WorkSchedulerEntity>
{
    private static double    refreshMinutes = 90;
    /// <summary>
    /// Starting one day back makes the first read after startup stale, because 1440 minutes exceed
    /// the 90-minute window.
    /// </summary>
    private static DateTime  refreshedDateTime = DateTime.Now.AddDays(-1);
    private static
    List<WorkSchedulerEntity> entityItems;

    public async Task<bool>         AddItemAsync(WorkSchedulerEntity item)
    {
        entityItems.Add(item);

        return await Task.FromResult(true);
    }
    public async Task<bool>         ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();
        return await Task.FromResult(true);
    }
    public async Task<bool>         UpdateItemAsync(WorkSchedulerEntity item)
    {
        // Update compares WorkScheduleID directly, while delete and get compare its ToString()
        // with the given string. Without a match, the item is appended.
        WorkSchedulerEntity oldItem = entityItems.Where((WorkSchedulerEntity arg) => arg.WorkScheduleID == item.WorkScheduleID).FirstOrDefault();
        entityItems.Remove(oldItem);
        entityItems.Add(item);

        return await Task.FromResult(true);
    }
    public async Task<bool>         DeleteItemAsync(string id)
    {
        WorkSchedulerEntity oldItem = entityItems.Where((WorkSchedulerEntity arg) => arg.WorkScheduleID.ToString() == id).FirstOrDefault();
        entityItems.Remove(oldItem);

        return await Task.FromResult(true);
    }
    public async Task<WorkSchedulerEntity>                  GetItemAsync(string id)
    {
        return await Task.FromResult(entityItems.FirstOrDefault(s => s.WorkScheduleID.ToString() == id));
    }

    public async Task<IEnumerable<WorkSchedulerEntity>>     GetItemListAlternativeIDAsync(string alternativeID)
    {
        // This is an exact string comparison, so alternativeID must use the same yyyyMMdd form
        // that ScheduleDateyyyyMMdd holds.
        return await Task.FromResult(entityItems.Where((WorkSchedulerEntity s) => s.ScheduleDateyyyyMMdd == alternativeID).ToList());
    }

    public async Task<IEnumerable<WorkSchedulerEntity>>     GetItemsAsync(bool forceRefresh = false)
    {
        // Example: refreshed 60 minutes ago with 5 cached items and no force, none of the
        // conditions hold and the cache is returned. At 91 minutes the first condition holds and
        // it fetches again.
        if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null ||
            entityItems.Count == 0)
        {
            // The cache is cleared and the time stamped before the call, so a failed or empty
            // response leaves an empty cache. The Count == 0 check then triggers a new fetch on
            // the next read.
            entityItems.Clear();
            refreshedDateTime   = DateTime.Now;
                
            var response    = await PipelineAppWebClient.Client.WorkScheduleForEmployee();

            if (response.Success)
            {
                List<WorkSchedulerEntity>   receivedItems   = new List<WorkSchedulerEntity>();

                receivedItems   = new(await Task.Run(() => response.Data));
                    
                if (receivedItems.Count > 0)
                {
                    // A new list replaces entityItems instead of refilling the cleared one.
                    entityItems      = new List<WorkSchedulerEntity>(await processItems(receivedItems));
                }
            }
        }
            
        return await Task.FromResult(entityItems);
    }

    public IEnumerable<WorkSchedulerEntity>         GetItems(bool forceRefresh = false)
    {
        if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh 
            || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime   = DateTime.Now;
                
            // Same steps as GetItemsAsync, but this waits synchronously on the web call and on
            // processItems through Result.
            var response    = PipelineAppWebClient.Client.WorkScheduleForEmployee().Result;

            if (response.Success)
            {
                List<WorkSchedulerEntity>   receivedItems   = new List<WorkSchedulerEntity>();

                receivedItems   = new(response.Data);
                    
                if (receivedItems.Count > 0)
                {
                    entityItems      = new List<WorkSchedulerEntity>(processItems(receivedItems).Result);
                }
            }
        }
            
        return entityItems;
    }

    private async Task<IEnumerable<WorkSchedulerEntity>>    processItems(List<WorkSchedulerEntity> itemList)
    {
        EquipStubDataStore          equipDataStore  = new();
        List<WorkSchedulerEntity>   newItemsToReturn = new List<WorkSchedulerEntity>();

        foreach (WorkSchedulerEntity item in itemList)
        {
            // Each item is deserialized before its Resources are inspected. Items are kept in the
            // result whether or not they have employees.
            item.Deserialize();
            
            if (item.Resources is not null && item.Resources.Employees.Count() > 0)
            {
                foreach (var res in item.Resources.Employees)
                {
                    // Null Notes and HotelInfo become empty strings and other values are trimmed,
                    // so readers never get null from these two fields.
                    res.Notes       = res.Notes == null ? String.Empty : res.Notes.Trim();
                    res.HotelInfo   = res.HotelInfo == null ? String.Empty : res.HotelInfo.Trim();
                }
            }
            
            newItemsToReturn.Add(item);
        }
    
        return await Task.FromResult(newItemsToReturn);
    }

    public  WorkSchedulerDataStore()
    {
        DateTime    firstWeekDate   = DateTime.Today;

        // Replaces the static cache, emptying it for every instance, so the next read fetches from
        // the server.
        entityItems    = new List<WorkSchedulerEntity>();
    }
}
