/*
 * Caches cost code lookups per key in a static dictionary that all instances share. A key's list
 * is fetched from the web client on first use or when a refresh is forced. Keys are split on '|',
 * and only the segment before the first '|' is sent to the server. The store is read-only: add,
 * update and delete return false and change nothing.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.DataStore;

public class CostCodeLookUpDataStore : IDataStore<PipeLineEmpTimeCostCodeLookUpEntity>
{
    static readonly Dictionary<string, List<PipeLineEmpTimeCostCodeLookUpEntity>> itemsByJob = new();

    public Task<bool> AddItemAsync(PipeLineEmpTimeCostCodeLookUpEntity item) => Task.FromResult(false);

    public Task<bool> UpdateItemAsync(PipeLineEmpTimeCostCodeLookUpEntity item) => Task.FromResult(false);

    public Task<bool> DeleteItemAsync(string id) => Task.FromResult(false);

    public Task<bool> ClearAllItemsAsync(bool f)
    {
        itemsByJob.Clear();
        return Task.FromResult(true);
    }

    /// <summary>
    /// Searches the lists of every cached key, so it only finds codes whose lists were already
    /// loaded.
    /// </summary>
    public Task<PipeLineEmpTimeCostCodeLookUpEntity> GetItemAsync(string id) =>
        Task.FromResult(itemsByJob.Values.SelectMany(x => x).FirstOrDefault(x => x.CostCodeNumber == id));

    /// <summary>
    /// Loads under the fixed key "|".
    /// </summary>
    public Task<IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity>> GetItemsAsync(bool forceRefresh = false) => GetItemListAsync("|", forceRefresh);

    public IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity> GetItems(bool forceRefresh = false) => GetItemsAsync(forceRefresh).Result;

    public Task<IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity>> GetItemListAlternativeIDAsync(string alternativeID) => GetItemListAsync(alternativeID);

    public async Task<IEnumerable<PipeLineEmpTimeCostCodeLookUpEntity>> GetItemListAsync(string jobIdAndNumber, bool forceRefresh = false)
    {
        if (forceRefresh || !itemsByJob.ContainsKey(jobIdAndNumber))
        {
            var response = await PipelineAppWebClient.Client.EmployeeTimeCostCodeLookup(jobIdAndNumber.Split('|')[0]);
            // A failed call returns a new empty list and caches nothing, so the key is fetched
            // again next time. A forced refresh that fails keeps the list cached earlier.
            if (!response.Success)
                return new List<PipeLineEmpTimeCostCodeLookUpEntity>();
            itemsByJob[jobIdAndNumber] = response.Data;
        }

        return itemsByJob[jobIdAndNumber];
    }
}
