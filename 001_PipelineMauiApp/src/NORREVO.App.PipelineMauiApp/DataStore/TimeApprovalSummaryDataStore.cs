/*
 * Caches approval summaries, keyed by the HEmpTID on each summary's Day, in a static list shared
 * by all instances; each constructor call replaces it with an empty list. Only GetItemAsync talks
 * to the service: it fetches the day information for one id and swaps it into the list. The list
 * readers ignore their arguments and return the shared list itself, so callers see any later
 * changes to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class TimeApprovalSummaryDataStore : IDataStore<PipelineTimeEntryApprovalSummaryEntity>
    {
        static double refreshMinutes = 90;
        static List<PipelineTimeEntryApprovalSummaryEntity> entityItems;
        /// <summary>
        /// This field is not reassigned anywhere in this class, so the age computed in GetItemAsync
        /// starts above 1440 minutes and only grows.
        /// </summary>
        static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        DateTime FirstOfMonth = DateTime.Today;
        public TimeApprovalSummaryDataStore()
        {
            entityItems = new List<PipelineTimeEntryApprovalSummaryEntity>();
        }
        public async Task<bool> AddItemAsync(PipelineTimeEntryApprovalSummaryEntity item)
        {
            entityItems.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(PipelineTimeEntryApprovalSummaryEntity item)
        {
            // Replaces the first summary whose Day has the same HEmpTID, or just appends when none
            // matches; the updated item moves to the end of the list.
            var _item = entityItems.Where((PipelineTimeEntryApprovalSummaryEntity arg) => arg.Day.HEmpTID == item.Day.HEmpTID).FirstOrDefault();
            entityItems.Remove(_item);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var _item = entityItems.Where((PipelineTimeEntryApprovalSummaryEntity arg) => arg.Day.HEmpTID == id).FirstOrDefault();
            if (_item != null)
            {
                entityItems.Remove(_item);
            }

            return await Task.FromResult(true);
        }

        public async Task<PipelineTimeEntryApprovalSummaryEntity> GetItemAsync(string id)
        {
            var _ret = entityItems.FirstOrDefault(s => s.Day.HEmpTID == id);
            double deltaMinutes = (DateTime.Now - refreshedDateTime).TotalMinutes;
            // Because refreshedDateTime stays fixed, deltaMinutes always exceeds refreshMinutes,
            // so each call goes to GetAllDayInfo even when a cached entry exists.
            if (_ret == null || _ret.Day == null || _ret.Day.HEmpTID.IsNullOrEmptyOrWhitespace() || deltaMinutes > refreshMinutes)
            {
                ServiceResponse<PipelineTimeEntryApprovalSummaryEntity> response = await PipelineAppWebClient.Client.GetAllDayInfo(id);
                {
                    // On a failed response _ret keeps the cached value, which may be null.
                    if (response.Success)
                    {
                        var _temp = await Task.Run(() => response.Data);
                        if (_temp != null && _temp.Day != null && _temp.Day.HEmpTID.IsNotNullOrEmptyOrWhitespace())
                        {
                            // Removes the first cached summary for this id before appending the
                            // fresh one, then reads it back from the list.
                            await DeleteItemAsync(id);
                            entityItems.Add(_temp);
                            _ret = entityItems.FirstOrDefault(s => s.Day.HEmpTID == id);
                        }
                        else
                        {
                            // Data that lacks a Day or an HEmpTID yields an empty summary that is
                            // returned but not cached.
                            _ret = new PipelineTimeEntryApprovalSummaryEntity();
                        }
                    }
                }
            }
            return await Task.FromResult(_ret);
        }

        public async Task<IEnumerable<PipelineTimeEntryApprovalSummaryEntity>> GetItemListAsync(string parentId)
        {

            return await Task.FromResult(entityItems);
        }


        public async Task<IEnumerable<PipelineTimeEntryApprovalSummaryEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            return await Task.FromResult(entityItems);
        }

        public IEnumerable<PipelineTimeEntryApprovalSummaryEntity> GetItems(bool forceRefresh = false)
        {
            return entityItems;
        }

        public async Task<IEnumerable<PipelineTimeEntryApprovalSummaryEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            return await Task.FromResult(entityItems);
        }

    }
}
