/*
 * Caches the employee's recent job and cost-code pairs from EmployeeTimeJobCCRecentLookup in a
 * static list that all instances share. The list is refetched on read when it is older than 90
 * minutes, empty, or a refresh is forced. GetItemAsync looks up by CostCodeNumber and
 * GetItemListAsync filters by JobNumber, and both search the cached list without fetching.
 * GetItems blocks on GetItemsAsync.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.DataStore;

public class JobCostCodeRecentDatastore : IDataStore<JobCostCodeRecentEntity>
{
    static List<JobCostCodeRecentEntity> entityItems;
    /// <summary>
    /// A shorter lifetime than the equipment stores, so recent entries are refetched after an hour
    /// and a half.
    /// </summary>
    private static double refreshMinutes = 90.0;
    private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

    public JobCostCodeRecentDatastore()
    {
        var today = DateTime.Today;

        JobCostCodeRecentDatastore.entityItems = new List<JobCostCodeRecentEntity>();
    }

    public async Task<bool> AddItemAsync(JobCostCodeRecentEntity item)
    {
        entityItems.Add(item);

        return await Task.FromResult(true);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    public async Task<bool> UpdateItemAsync(JobCostCodeRecentEntity item)
    {
        return await Task.FromResult(true);
    }

    public async Task<bool> DeleteItemAsync(string id)
    {
        return await Task.FromResult(true);
    }

    public async Task<JobCostCodeRecentEntity> GetItemAsync(string id)
    {
        // Reads only what is already cached; call GetItemsAsync first, because an empty cache
        // yields null here.
        return await Task.FromResult(entityItems.Where(x => x.CostCodeNumber == id).FirstOrDefault());
    }

    public async Task<IEnumerable<JobCostCodeRecentEntity>> GetItemListAsync(string parentId)
    {
        // Returns an empty list when no cached entry has that JobNumber.
        return await Task.FromResult(entityItems.Where(x => x.JobNumber == parentId).ToList());
    }


    public async Task<IEnumerable<JobCostCodeRecentEntity>> GetItemsAsync(bool forceRefresh = false)
    {
        if (
                ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes)
                || forceRefresh == true
                || (entityItems == null)
                || (entityItems.Count == 0)
            )
        {
            // Cleared before the request, so if the response fails the empty cache is returned and
            // the next read retries.
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            var serviceResponse = await PipelineAppWebClient.Client.EmployeeTimeJobCCRecentLookup();
            if (serviceResponse.Success)
            {
                entityItems = await Task.Run(() => serviceResponse.Data);
            }
        }

        return await Task.FromResult(entityItems);
    }

    public IEnumerable<JobCostCodeRecentEntity> GetItems(bool forceRefresh = false)
    {
        // Blocks the caller until the async refresh and fetch finish.
        return GetItemsAsync(forceRefresh).Result;
    }


    public async Task<IEnumerable<JobCostCodeRecentEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {
        var aList = alternativeID.Split("|");


        return await Task.FromResult(new List<JobCostCodeRecentEntity>());
    }

}
