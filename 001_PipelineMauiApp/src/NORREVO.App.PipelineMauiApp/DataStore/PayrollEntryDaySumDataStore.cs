/*
 * Caches one employee's daily timesheet summaries for each pay period in static fields that all
 * instances share. The async read asks a pay-period store for the current pay periods. On a
 * refresh it drops the cached days of periods that may still change, then fetches days only for
 * periods that have nothing cached. Adds and updates are sent to the web client first, and the
 * cache changes only when the server reports no error on both flags. Lock and other save errors
 * are shown to the user in Shell alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using System.Collections.Immutable;

namespace NORREVO.App.PipelineMauiApp.DataStore;
public class PayrollEntryDaySumDataStore : IDataStore<TimeSheetDaySumEntity>
{
    //rules:
    //the items will get refreshed on the list page and detail page every 30 minutes ... for anyother call you can user bool to force refresh.
    static double refreshMinutes = 30;
    /// <summary>
    /// Starts a day back, so the first read always triggers a fetch against the 30-minute limit.
    /// </summary>
    static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
    static List<TimeSheetDaySumEntity> entityItems;

    public PayrollEntryDaySumDataStore()
    {
        entityItems = new List<TimeSheetDaySumEntity>();
    }

    public async Task<bool> AddItemAsync(TimeSheetDaySumEntity item)
    {
        bool ret = false;
        try
        {
            var response = await PipelineAppWebClient.Client.SaveTimeSheetDay(item);
            ret = response.Success;
            if (response.Success)
            {
                var returnedItem = await Task.Run(() => response.Data);
                // Both the description flag and the level flag must be NoError; a locked pay
                // period, an approved week or any other error shows an alert and returns false
                // without touching the cache.
                if (returnedItem.ErrorSaveDescFlagEnum == TimeEntrySaveErrorFlag.NoError && returnedItem.ErrorSaveLevelFlagEnum == TimeEntrySaveErrorLevelFlag.NoError)
                {
                    entityItems.Add(returnedItem);

                    ret = true;
                }
                else if (returnedItem.ErrorSaveDescFlagEnum == TimeEntrySaveErrorFlag.PayPeriodLocked)
                {
                    await Shell.Current.DisplayAlert("Pay Period Locked", "You cannot edit or enter time once the pay period has been locked.", "Ok");
                    ret = false;
                }
                else if (returnedItem.ErrorSaveDescFlagEnum == TimeEntrySaveErrorFlag.WeekLocked)
                {
                    await Shell.Current.DisplayAlert("Week already Approved", "You cannot edit or enter time once the week has been approved.", "Ok");
                    ret = false;
                }
                else
                {
                    await Shell.Current.DisplayAlert("Error loading day", "Pull down to refresh the list of days.", "Ok");
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            ret = false;
        }

        return await Task.FromResult(ret);
    }

    public async Task<bool> ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();

        return await Task.FromResult(true);
    }

    public async Task<bool> UpdateItemAsync(TimeSheetDaySumEntity item)
    {
        var oldItem = entityItems.Where(arg => arg.HEmpTID == item.HEmpTID).FirstOrDefault();

        bool ret = false;
 
        try
        {
            // New days, and days with a blank CompEntOn, are stamped with the app version before
            // saving.
            if (item.IsNew || item.CompEntOn.IsNullOrEmptyOrWhitespace() == true)
                item.CompEntOn = "Maui v" + GlobalData.AppInformation.AppVersion; 

            var response = await PipelineAppWebClient.Client.SaveTimeSheetDay(item);
            ret = response.Success;
            if (response.Success)
            {
                var returnedItem = await Task.Run(() => response.Data);
                if (returnedItem.ErrorSaveDescFlagEnum
                    == TimeEntrySaveErrorFlag.NoError && returnedItem.ErrorSaveLevelFlagEnum == TimeEntrySaveErrorLevelFlag.NoError)
                {
                    // The cached copy found by HEmpTID is swapped for the server's returned copy.
                    // If no copy was cached, Remove(null) does nothing and the returned item is
                    // just added.
                    entityItems.Remove(oldItem);
                    entityItems.Add(returnedItem);

                    ret = true;
                }
                else if (returnedItem.ErrorSaveDescFlagEnum == TimeEntrySaveErrorFlag.PayPeriodLocked)
                {
                    await Shell.Current.DisplayAlert("Pay Period Locked", "You cannot edit or enter time once the pay period has been locked.", "Ok");
                    ret = false;
                }
                else if (returnedItem.ErrorSaveDescFlagEnum == TimeEntrySaveErrorFlag.WeekLocked)
                {
                    await Shell.Current.DisplayAlert("Week already Approved", "You cannot edit or enter time once the week has been approved.", "Ok");
                    ret = false;
                }
                else
                {
                    await Shell.Current.DisplayAlert("Error loading day", "Pull down to refresh the list of days.", "Ok");
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }
        }
        catch (Exception)
        {
        }

        return await Task.FromResult(ret);
    }

    /// <summary>
    /// Deleting is not carried out here; it always reports false.
    /// </summary>
    public async Task<bool> DeleteItemAsync(string id)
    {
        return await Task.FromResult(false);
    }

    public async Task<TimeSheetDaySumEntity> GetItemAsync(string id)
    {
        return await Task.FromResult(entityItems.FirstOrDefault(s => s.HEmpTID == id));
    }

    /// <summary>
    /// A parentId that does not parse as an int gives an empty list rather than an error.
    /// </summary>
    public async Task<IEnumerable<TimeSheetDaySumEntity>> GetItemListAsync(string parentId) //parentid passed in is the payperiodnumber we wish to get
    {
        int b = 0;
        List<TimeSheetDaySumEntity> l = new List<TimeSheetDaySumEntity>();

        if (int.TryParse(parentId, out b) == true)
        {
            l = entityItems.Where(s => s.PayPeriod == b).ToList();
        }
        return await Task.FromResult(l);
    }

    public async Task<IEnumerable<TimeSheetDaySumEntity>> GetItemsAsync(bool forceRefresh = false)
    {
        //use timespan to cut down lookups to the web site
        double m = (DateTime.Now - refreshedDateTime).TotalMinutes;

        // The pay-period list is loaded on every call, even when no refresh is needed.
        var payPeriodStore = new PayrollEntryPayPeriodSumDataStore();
        var payPeriodList = await payPeriodStore.GetItemsAsync();

        if (m > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            refreshedDateTime = DateTime.Now;

            //remove the days of pay periods that may still change so they are loaded again.
            if (entityItems.Count > 0)
            {
                foreach (var payPeriod in payPeriodList)
                {
                    // A period is dropped and reloaded while its end date plus five days is still
                    // after today. For example, a period ending on the 10th is reloaded through
                    // the 14th but kept from the 15th on. It is also reloaded when any cached day
                    // in it has IsReadOnly below the Unapproved value.
                    if ((payPeriod.PPEndDate.AddDays(5).Date > DateTime.Now.Date) || (entityItems.Where(x => x.PayPeriod == payPeriod.PayPeriod && x.IsReadOnly < (int)HPortalTimeSheetIsReadOnly.Unapproved).Count() != 0))
                        entityItems.RemoveAll(x =>x.PayPeriod == payPeriod.PayPeriod);
                }
            }

            //get all the currently added paypperiods - to ensure we don't call when the user has moved back to same pay period again - this wastes time
         
            foreach (var payPeriod in payPeriodList)
            {
                // Periods whose days are still cached are skipped, so going back to an earlier pay
                // period does not call the web service again.
                if (entityItems.Where(x => x.PayPeriod == payPeriod.PayPeriod).Count() == 0)
                {
                    //get the items from the web services
                    var response = await PipelineAppWebClient.Client.EmployeeTimeSummaryDays(payPeriod.PayPeriod);
                    if (response.Success)
                    {
                        List<TimeSheetDaySumEntity> list = new List<TimeSheetDaySumEntity>();
                        list = new List<TimeSheetDaySumEntity>(await Task.Run(() => response.Data));

                        if (list.Count > 0)
                        {
                            foreach (var item in list)
                            {
                                // Days without an HEmpTID are marked new and given a generated
                                // GUID and the employee's corp ID. GetItemAsync and
                                // UpdateItemAsync can then find them by HEmpTID.
                                if (item.HEmpTID.IsNullOrEmptyOrWhitespace())
                                {
                                    item.IsNew = true;
                                    item.HEmpTID = System.Guid.NewGuid().ToString();
                                    item.NewCorpID = GlobalData.PactInformation.EmployeeCorpId;
                                }
                                entityItems.Add(item);
                            }
                        }
                    }
                }
            }
        }

        return await Task.FromResult(entityItems);
    }

    /// <summary>
    /// Unlike the async read, this one clears all cached days and fetches every pay period again,
    /// blocking on Result. It also does not give ID-less days a generated HEmpTID.
    /// </summary>
    public IEnumerable<TimeSheetDaySumEntity> GetItems(bool forceRefresh = false)
    {
        //use timespan to cut down lookups to the web site
        double m = (DateTime.Now - refreshedDateTime).TotalMinutes;

        var payPeriodStore = new PayrollEntryPayPeriodSumDataStore();
        var payPeriodList = payPeriodStore.GetItems();

        if (m > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
        {
            //clear all the items if it has been more than 30 mins
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;

            foreach (var payPeriod in payPeriodList)
            {
                //get the items from the web services
                var response = PipelineAppWebClient.Client.EmployeeTimeSummaryDays(payPeriod.PayPeriod).Result;
                if (response.Success)
                {
                    List<TimeSheetDaySumEntity> list = new List<TimeSheetDaySumEntity>();
                    list = new List<TimeSheetDaySumEntity>(response.Data);

                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            entityItems.Add(item);
                        }
                    }
                }
            }
        }

        return entityItems;
    }

    public async Task<IEnumerable<TimeSheetDaySumEntity>> GetItemListAlternativeIDAsync(string alternativeID)
    {
        // The ID is converted once for each item with Convert.ToDateTime, using the current
        // culture. Matching needs exact equality, time of day included. A string that cannot be
        // parsed throws when the list is built.
        return await Task.FromResult(entityItems.Where(s => s.TsWorkDate == Convert.ToDateTime(alternativeID)).ToImmutableList());
    }
}
