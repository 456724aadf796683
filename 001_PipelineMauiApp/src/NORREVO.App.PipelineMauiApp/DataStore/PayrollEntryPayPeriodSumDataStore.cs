/*
 * Caches the pay period summaries returned by EmployeeTimeSummaryPayPeriods in a list shared by
 * all instances and serves them for reading. GetItemsAsync and GetItems reload the whole list when
 * it is older than 30 minutes, is empty, or a refresh is forced, and GetItemAsync then looks
 * entries up by HEmpPPID. Add, update and delete do not contact the server and return false.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Extensions.Logging;
using DevExpress.Maui.Editors;

namespace NORREVO.App.PipelineMauiApp.DataStore;
public class PayrollEntryPayPeriodSumDataStore : IDataStore<TimeSheetPayPeriodSumEntity>
{
    /// <summary>
    /// This list is static and replaced on each constructor call, so a new instance starts with an
    /// empty cache and the next GetItems call reloads it.
    /// </summary>
    static List<TimeSheetPayPeriodSumEntity> entityItems;

    static double refreshMinutes = 30;
    /// <summary>
    /// Set one day back so that the first load always passes the 30-minute check.
    /// </summary>
    static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

    public PayrollEntryPayPeriodSumDataStore()
    {
        entityItems = new List<TimeSheetPayPeriodSumEntity>();
    }

    public async Task<bool> AddItemAsync(TimeSheetPayPeriodSumEntity item)
    {
        return await Task.FromResult(false);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    public async Task<bool> UpdateItemAsync(TimeSheetPayPeriodSumEntity item)
    {
        return await Task.FromResult(false);
    }

    public async Task<bool> DeleteItemAsync(string id)
    {
        return await Task.FromResult(false);
    }

    /// <summary>
    /// Searches only the cache and returns null if no loaded period has this HEmpPPID.
    /// </summary>
    public async Task<TimeSheetPayPeriodSumEntity> GetItemAsync(string id)
    {
        return await Task.FromResult(entityItems.Where((TimeSheetPayPeriodSumEntity s) => s.HEmpPPID.ToString() == id).FirstOrDefault());
    }

    public async Task<IEnumerable<TimeSheetPayPeriodSumEntity>> GetItemListAsync(string parentId)
    {
        return await Task.FromResult(new List<TimeSheetPayPeriodSumEntity>());
    }

    public async Task<IEnumerable<TimeSheetPayPeriodSumEntity>> GetItemsAsync(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        // The cache is cleared and the timestamp reset before the request, so a failed request
        // leaves an empty list, and the Count == 0 test makes the next call try again.
        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            var payPeriodsResp = await PipelineAppWebClient.Client.EmployeeTimeSummaryPayPeriods();
            if (payPeriodsResp.Success)
            {
                var payPeriods = new List<TimeSheetPayPeriodSumEntity>(await Task.Run(() =>
                {
                    return payPeriodsResp.Data;
                }));

                if (payPeriods.Count > 0)
                {
                    foreach (var payPeriod in payPeriods)
                    {
                        // A blank HEmpPPID is replaced with a new GUID string so every cached
                        // period has a key that GetItemAsync can match. Each reload generates a
                        // new GUID, so such a key holds only until the next refresh.
                        if (payPeriod.HEmpPPID.IsNullOrEmptyOrWhitespace())
                        {
                            payPeriod.HEmpPPID = Guid.NewGuid().ToString();
                        }

                        entityItems.Add(payPeriod);
                    }
                }
            }
        }

        return await Task.FromResult(entityItems);
    }

    public IEnumerable<TimeSheetPayPeriodSumEntity> GetItems(bool forceRefresh = false)
    {
        var totalMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;

        if (totalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            var payPeriodsResp = PipelineAppWebClient.Client.EmployeeTimeSummaryPayPeriods().Result;
            if (payPeriodsResp.Success)
            {
                var payPeriods = new List<TimeSheetPayPeriodSumEntity>(payPeriodsResp.Data);

                if (payPeriods.Count > 0)
                {
                    // This blocking path copies periods as received and does not fill in a blank
                    // HEmpPPID.
                    foreach (var payPeriod in payPeriods)
                    {
                        entityItems.Add(payPeriod);
                    }
                }
            }
        }

        return entityItems;
    }

    public async Task<IEnumerable<TimeSheetPayPeriodSumEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {
        var decode = alternativeID.Split("|");

        return await Task.FromResult(new List<TimeSheetPayPeriodSumEntity>());
    }
}
