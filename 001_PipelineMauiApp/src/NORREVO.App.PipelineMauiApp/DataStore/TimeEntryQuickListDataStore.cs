/*
 * Caches quick-list time entries in one static list shared by all instances, filled from
 * BrowseDayCacheQuickItems. GetItemListAsync always refetches for the given id. GetItemsAsync and
 * GetItems reuse the list for 90 minutes, passing an empty id and the current employee's ID
 * respectively. Because all three share the list, whichever call filled it last decides what the
 * others return until the next refresh. The single-item write and lookup methods do not touch the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class TimeEntryQuickListDataStore : IDataStore<TimeEntryQuickListEntity>
    {
        static double refreshMinutes = 90;
        static List<TimeEntryQuickListEntity> entityItems;
        static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        DateTime FirstOfMonth = DateTime.Today;
        public TimeEntryQuickListDataStore()
        {
            entityItems = new List<TimeEntryQuickListEntity>();
        }
        public async Task<bool> AddItemAsync(TimeEntryQuickListEntity item)
        {
            // Adding is not supported; this returns false and leaves the list unchanged.
            return await Task.FromResult(false);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(TimeEntryQuickListEntity item)
        {
            // Reports success without changing anything.
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            return await Task.FromResult(false);
        }

        public async Task<TimeEntryQuickListEntity> GetItemAsync(string id)
        {
            // Returns a fresh default entity, never a cached one.
            return await Task.FromResult(new TimeEntryQuickListEntity());
        }

        public async Task<IEnumerable<TimeEntryQuickListEntity>> GetItemListAsync(string parentId)
        {
            double deltaMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;
            // Clears and restamps before the request, so a failed fetch leaves an empty list and
            // resets the 90-minute clock; the empty list still forces a refetch in GetItemsAsync.
            entityItems.Clear();
            refreshedDateTime = DateTime.Now;
            ServiceResponse<List<TimeEntryQuickListEntity>> responseGroups = await PipelineAppWebClient.Client.BrowseDayCacheQuickItems(parentId);
            if (responseGroups.Success)
            {
                var _tempList = new List<TimeEntryQuickListEntity>();
                _tempList = new List<TimeEntryQuickListEntity>(await Task.Run(() => responseGroups.Data));
                // Unlike the approval stores, an empty successful result still replaces the list.
                entityItems = new List<TimeEntryQuickListEntity>(_tempList);
            }

            return await Task.FromResult(entityItems);
        }

        public async Task<IEnumerable<TimeEntryQuickListEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            // Example: if GetItemListAsync loaded entries for one id 30 minutes ago, this call
            // finds an age of 30 and a non-empty list, so it returns that id's entries unchanged.
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;
                ServiceResponse<List<TimeEntryQuickListEntity>> responseGroups = await PipelineAppWebClient.Client.BrowseDayCacheQuickItems("");
                if (responseGroups.Success)
                {
                    var _tempList = new List<TimeEntryQuickListEntity>();
                    _tempList = new List<TimeEntryQuickListEntity>(await Task.Run(() => responseGroups.Data));
                    entityItems = new List<TimeEntryQuickListEntity>(_tempList);
                }
            }

            return await Task.FromResult(entityItems);
        }

        public IEnumerable<TimeEntryQuickListEntity> GetItems(bool forceRefresh = false)
        {
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;
                // Blocks on .Result. The id comes from
                // GlobalData.PactInformation.Employee.EmployeeID, so that chain must be set before
                // this is called.
                ServiceResponse<List<TimeEntryQuickListEntity>> response = PipelineAppWebClient.Client.BrowseDayCacheQuickItems(GlobalData.PactInformation.Employee.EmployeeID).Result;
                if (response.Success)
                    entityItems = new List<TimeEntryQuickListEntity>(response.Data);
            }

            return entityItems;
        }

        public async Task<IEnumerable<TimeEntryQuickListEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            string[] parts = alternativeID.Split("|", System.StringSplitOptions.None);
            return await Task.FromResult(new List<TimeEntryQuickListEntity>());
        }
    }
}
