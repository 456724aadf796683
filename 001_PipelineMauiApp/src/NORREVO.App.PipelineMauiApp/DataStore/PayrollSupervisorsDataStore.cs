/*
 * Holds the supervisor list from GetSupervisors in a cache shared by all instances, reloading it
 * when it is older than 90 minutes, is empty, or a refresh is forced. The store is read-only: add
 * and delete return false, update returns true without doing anything, and the single-item and
 * child lookups return a new empty entity or list.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Extensions.Logging;
using DevExpress.Maui.Editors;

namespace NORREVO.App.PipelineMauiApp.DataStore;
public class PayrollSupervisorsDataStore : IDataStore<EmployeeStubEntity>
{
    static List<EmployeeStubEntity> entityItems;

    /// <summary>
    /// Supervisors are reloaded at most every 90 minutes, three times the refresh window of the
    /// payroll entry stores.
    /// </summary>
    static double refreshMinutes = 90;
    static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

    public PayrollSupervisorsDataStore()
    {
        // Each new instance resets the shared list, which forces a reload on its first GetItems
        // call.
        entityItems = new List<EmployeeStubEntity>();
    }

    public async Task<bool> AddItemAsync(EmployeeStubEntity item)
    {
        //Supervisors can't be added.
        return await Task.FromResult(false);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    /// <summary>
    /// Returns true without changing the cache or contacting the server.
    /// </summary>
    public async Task<bool> UpdateItemAsync(EmployeeStubEntity item)
    {
        //Supervisors can't be updated here.
        return await Task.FromResult(true);
    }

    public async Task<bool> DeleteItemAsync(string id)
    {
        //Supervisors can't be deleted here.
        return await Task.FromResult(false);
    }

    /// <summary>
    /// Ignores both id and the cache; each call returns a new EmployeeStubEntity.
    /// </summary>
    public async Task<EmployeeStubEntity> GetItemAsync(string id)
    {
        return await Task.FromResult(new EmployeeStubEntity());
    }

    public async Task<IEnumerable<EmployeeStubEntity>> GetItemListAsync(string parentId)
    {
        return await Task.FromResult(new List<EmployeeStubEntity>());
    }

    public async Task<IEnumerable<EmployeeStubEntity>> GetItemsAsync(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            // The list is cleared before the request, so if Success is false it stays empty and
            // the next call retries.
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            var supervisorsResp = await PipelineAppWebClient.Client.GetSupervisors();
            if (supervisorsResp.Success)
            {
                var supervisors = new List<EmployeeStubEntity>();
                supervisors = new List<EmployeeStubEntity>(await Task.Run(() =>
                {
                    return supervisorsResp.Data;
                }));

                // The shared field is pointed at a new list instead of being filled in place, so a
                // list handed out by an earlier call keeps its cleared, empty contents.
                entityItems = new List<EmployeeStubEntity>(supervisors);
            }
        }

        return await Task.FromResult(entityItems);
    }

    public IEnumerable<EmployeeStubEntity> GetItems(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            // Blocks on the server task through Result; otherwise this is the same reload as in
            // GetItemsAsync.
            var supervisorsResp = PipelineAppWebClient.Client.GetSupervisors().Result;
            if (supervisorsResp.Success)
            {
                var supervisors = new List<EmployeeStubEntity>();
                supervisors = new List<EmployeeStubEntity>(supervisorsResp.Data);

                entityItems = new List<EmployeeStubEntity>(supervisors);
            }
        }

        return entityItems;
    }

    public async Task<IEnumerable<EmployeeStubEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {
        var decode = alternativeID.Split("|");

        return await Task.FromResult(new List<EmployeeStubEntity>());
    }
}
