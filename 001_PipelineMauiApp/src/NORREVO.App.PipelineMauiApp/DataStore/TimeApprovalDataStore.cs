/*
 * Keeps one in-memory cache of time approval entries for the whole process. It is refilled from
 * the web client when the cache is older than 90 minutes, a refresh is forced, or the cache is
 * empty. The list and its timestamp are static, so every instance shares them, and each
 * constructor call replaces the shared list with an empty one. The add, update, delete and lookup
 * methods work only on that cached list. Only GetItemsAsync and GetItems go to the service, and
 * they call different client methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORREVO.Common;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class TimeApprovalDataStore : IDataStore<TimeApprovalEntity>
    {
        /// <summary>
        /// Cache lifetime in minutes. A refresh happens only when the age is strictly greater, so
        /// at exactly 90.0 minutes the cache is still served.
        /// </summary>
        static double refreshMinutes = 90;
        static List<TimeApprovalEntity> entityItems;
        /// <summary>
        /// Starts a day in the past so the first read sees an age of about 1440 minutes and
        /// fetches.
        /// </summary>
        static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        DateTime FirstOfMonth = DateTime.Today;
        public TimeApprovalDataStore()
        {
            entityItems = new List<TimeApprovalEntity>();
        }
        public async Task<bool> AddItemAsync(TimeApprovalEntity item)
        {
            entityItems.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(TimeApprovalEntity item)
        {
            // Acts as an upsert: the first entry with the same HEmpTID is removed if present, and
            // the new item is appended at the end either way.
            var _item = entityItems.Where((TimeApprovalEntity arg) => arg.HEmpTID == item.HEmpTID).FirstOrDefault();
            entityItems.Remove(_item);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var _item = entityItems.Where((TimeApprovalEntity arg) => arg.HEmpTID == id).FirstOrDefault();
            entityItems.Remove(_item);

            return await Task.FromResult(true);
        }

        public async Task<TimeApprovalEntity> GetItemAsync(string id)
        {
            return await Task.FromResult(entityItems.FirstOrDefault(s => s.HEmpTID == id));
        }

        public async Task<IEnumerable<TimeApprovalEntity>> GetItemListAsync(string parentId)
        {
            return await Task.FromResult(entityItems.Where(x => x.SupervisorName == parentId).ToList());
        }


        public async Task<IEnumerable<TimeApprovalEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            // Example: after a fetch at 10:00, a call at 11:00 (60 minutes) returns the cache and
            // one at 11:31 (91 minutes) refetches. The timestamp is set before the request, so a
            // failed or empty fetch leaves an empty list, and the Count == 0 check refetches on
            // the next call.
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;
                ServiceResponse<List<TimeApprovalEntity>> responseGroups = await PipelineAppWebClient.Client.GetTimeEntryApprovalsAll();
                if (responseGroups.Success)
                {
                    var _tempList = new List<TimeApprovalEntity>();
                    _tempList = new List<TimeApprovalEntity>(await Task.Run(() => responseGroups.Data));
                    // A successful but empty response keeps the cleared list rather than replacing
                    // it.
                    if (_tempList.Count > 0)
                    {
                        entityItems = new List<TimeApprovalEntity>(_tempList);
                    }
                }
            }

            return await Task.FromResult(entityItems);
        }

        public IEnumerable<TimeApprovalEntity> GetItems(bool forceRefresh = false)
        {
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;
                // .Result blocks the calling thread until ApprovalsFromGroups completes; the async
                // version calls GetTimeEntryApprovalsAll instead.
                ServiceResponse<List<TimeApprovalEntity>> responseGroups = PipelineAppWebClient.Client.ApprovalsFromGroups().Result;
                if (responseGroups.Success)
                {
                    var _tempList = new List<TimeApprovalEntity>();
                    _tempList = new List<TimeApprovalEntity>(responseGroups.Data);
                    if (_tempList.Count > 0)
                    {
                        entityItems = new List<TimeApprovalEntity>(processItems(_tempList).Result);
                    }
                }
            }

            return entityItems;

        }

        /// <summary>
        /// Copies the items into a new list in the same order; the entries themselves are shared,
        /// not cloned.
        /// </summary>
        private async Task<IEnumerable<TimeApprovalEntity>> processItems(List<TimeApprovalEntity> itemList)
        {
            var _response = new List<TimeApprovalEntity>();
            foreach (var _item in itemList)
            {
                _response.Add(_item);
            }
            return await Task.FromResult(_response);
        }

        public async Task<IEnumerable<TimeApprovalEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            string[] parts = alternativeID.Split("|", System.StringSplitOptions.None);
            return await Task.FromResult(new List<TimeApprovalEntity>());
        }
    }
}
