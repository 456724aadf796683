/*
 * Caches job lookup records in a list held in static fields, so every instance reads and changes
 * the same items. GetItemsAsync and GetItems reload the whole list from the web client when 90
 * minutes have passed, when the caller forces it, or when the list is empty. The other members
 * work only on the cached list and never call the web client. Constructing an instance replaces
 * the shared list with an empty one, so the next read fetches again.
 */
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.DataStore;
public class JobLookUpDataStore : IDataStore<PipeLineEmpTimeJobLookUpEntity>
{
    //rules:
    //the items will get refreshed on the list page and detail page every 90 minutes ... for anyother call you can user bool to force refresh.
    static double refreshMinutes = 90;
    /// <summary>
    /// Starts a day in the past, so the first read sees about 1440 elapsed minutes, which is over
    /// the 90 limit, and fetches.
    /// </summary>
    static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
    static List<PipeLineEmpTimeJobLookUpEntity> entityItems;

    public JobLookUpDataStore()
    {
        entityItems = new List<PipeLineEmpTimeJobLookUpEntity>();
    }

    public async Task<bool> AddItemAsync(PipeLineEmpTimeJobLookUpEntity item)
    {
        entityItems.Add(item);
        return await Task.FromResult(true);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    /// <summary>
    /// Works as an upsert: when no cached item has the same JobId, Remove gets null and does
    /// nothing, and the item is simply appended.
    /// </summary>
    public async Task<bool> UpdateItemAsync(PipeLineEmpTimeJobLookUpEntity item)
    {
        var oldItem = entityItems.Where((PipeLineEmpTimeJobLookUpEntity arg) => arg.JobId == item.JobId).FirstOrDefault();
        entityItems.Remove(oldItem);
        entityItems.Add(item);
        
        return await Task.FromResult(true);
    }

    /// <summary>
    /// Returns true whether or not a matching JobId was found.
    /// </summary>
    public async Task<bool> DeleteItemAsync(string id)
    {
        var oldItem = entityItems.Where((PipeLineEmpTimeJobLookUpEntity arg) => arg.JobId == id).FirstOrDefault();
        entityItems.Remove(oldItem);

        return await Task.FromResult(true);
    }

    public async Task<PipeLineEmpTimeJobLookUpEntity> GetItemAsync(string id)
    {
        return await Task.FromResult(entityItems.FirstOrDefault(s => s.JobId == id));
    }

    /// <summary>
    /// The alternative ID is matched against JobNumber, and every match is returned.
    /// </summary>
    public async Task<IEnumerable<PipeLineEmpTimeJobLookUpEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {

        return await Task.FromResult(entityItems.Where(s => s.JobNumber == alternativeID).ToList());
    }

    public async Task<IEnumerable<PipeLineEmpTimeJobLookUpEntity>> GetItemsAsync(bool forceRefresh = false)
    {

        //use timespan to cut down lookups to the web site
        if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            // The list is cleared and the timestamp set before the call, so a failed or empty
            // response leaves an empty list; because Count is 0, the next read fetches again
            // instead of waiting 90 minutes.
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            //get the items from the web services
            var response = await PipelineAppWebClient.Client.EmployeeTimeJobLookup();
            if (response.Success)
            {
                List<PipeLineEmpTimeJobLookUpEntity> pipeLineEmpTimeJobLookUpEntities = new List<PipeLineEmpTimeJobLookUpEntity>();
                pipeLineEmpTimeJobLookUpEntities = new List<PipeLineEmpTimeJobLookUpEntity>(await Task.Run(() => response.Data));

                if (pipeLineEmpTimeJobLookUpEntities.Count > 0)
                {
                    // Replaces the list reference with a new list rather than filling the cleared
                    // one.
                    entityItems = new(await processItems(pipeLineEmpTimeJobLookUpEntities));
                }
            }
        }

        return await Task.FromResult(entityItems);
    }

    public IEnumerable<PipeLineEmpTimeJobLookUpEntity> GetItems(bool forceRefresh = false)
    {
        //use timespan to cut down lookups to the web site
        if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            //get the items from the web services
            var response = PipelineAppWebClient.Client.EmployeeTimeJobLookup().Result;
            if (response.Success)
            {
                List<PipeLineEmpTimeJobLookUpEntity> pipeLineEmpTimeJobLookUpEntities = new List<PipeLineEmpTimeJobLookUpEntity>();
                pipeLineEmpTimeJobLookUpEntities = new List<PipeLineEmpTimeJobLookUpEntity>(response.Data);

                if (pipeLineEmpTimeJobLookUpEntities.Count > 0)
                {
                    entityItems = new(processItems(pipeLineEmpTimeJobLookUpEntities).Result);
                }
            }
        }

        return entityItems;
    }

    /// <summary>
    /// Copies the items one by one into a new list and returns it, without filtering or changing
    /// them.
    /// </summary>
    async Task<IEnumerable<PipeLineEmpTimeJobLookUpEntity>> processItems(List<PipeLineEmpTimeJobLookUpEntity> itemList)
    {
        List<PipeLineEmpTimeJobLookUpEntity> jobsOut = new();

        foreach (var item in itemList)
        {
            jobsOut.Add(item);
        }

        return await Task.FromResult(jobsOut);
    }
}
