/*
 * Keeps a process-wide, in-memory cache of equipment stubs, filled from the web client's
 * ActiveEquipment call and filtered down to active units that carry a non-blank NORREVOUnitNo.
 * GetItemsAsync and GetItems decide whether the cache is stale, clear it, fetch, and replace it
 * with the filtered result. The add, update, delete and lookup methods act directly on that same
 * static list. Because the list and its timestamp are static, every instance shares them, and
 * creating a new instance resets the list to empty, which makes the next read fetch again.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using System.Threading.Tasks;


namespace NORREVO.App.PipelineMauiApp.DataStore
{

    public class EquipStubDataStore : IDataStore<EquipStubEntity >
    {

        #region Vars

        /// <summary>
        /// Shared by all instances and replaced as a whole after each successful fetch rather than
        /// edited in place.
        /// </summary>
        static List<EquipStubEntity> entityItems;
        /// <summary>
        /// Maximum cache age in minutes before a read refetches; 1000 minutes is about 16.7 hours.
        /// </summary>
        private static double refreshMinutes = 1000.0;
        /// <summary>
        /// Starts one day in the past so the first read is already stale: 1440 elapsed minutes
        /// exceed the 1000-minute limit.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        #endregion


        public EquipStubDataStore()
        {
            var today = DateTime.Today;
            // Assigns the static field, so creating any later instance empties the cache for all
            // existing instances too.
            EquipStubDataStore.entityItems = new List<EquipStubEntity>();

        }

        public async Task<bool> AddItemAsync(EquipStubEntity item)
        {
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();

            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(EquipStubEntity item)
        {
            // Matches on EqID, removes the old entry and appends the new one, so an updated item
            // moves to the end of the list.
            var oldItem = entityItems.Where(
            (EquipStubEntity arg) =>
                arg.EqID == item.EqID
            ).FirstOrDefault();
            entityItems.Remove(oldItem);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var oldItem = entityItems.Where(
                (EquipStubEntity arg) =>
                arg.EqID == id
                ).FirstOrDefault();
            entityItems.Remove(oldItem);

            return await Task.FromResult(true);
        }

        public async Task<EquipStubEntity > GetItemAsync(string id)
        {
            return await Task.FromResult(entityItems.FirstOrDefault(s => s.EqID ==  id));
        }


        public async Task<IEnumerable<EquipStubEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            // Refetches when the cache is older than refreshMinutes, when forced, or when it is
            // empty, so an empty result from an earlier fetch triggers another fetch on the next
            // read.
            if (
                    ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes)
                    || forceRefresh == true
                    || (entityItems == null)
                    || (entityItems.Count == 0)
                )
            {
                // Clearing the cache and moving the timestamp before the request means a failed
                // response leaves an empty list, which callers receive and the next call retries.
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;

                var serviceResponse = await PipelineAppWebClient.Client.ActiveEquipment();
                if (serviceResponse.Success)
                {
                    var itemList = new List<EquipStubEntity>();

                    itemList = new List<EquipStubEntity>(await Task.Run(() => serviceResponse.Data));

                    // When the service returns no rows, the cleared list is kept and the caller
                    // gets an empty sequence.
                    if (itemList.Count > 0)
                    {
                        entityItems = new List<EquipStubEntity>(await this.processItems(itemList));
                    }
                }
            }

            return await Task.FromResult(entityItems);
        }

        /// <summary>
        /// Uses the same refresh rules as GetItemsAsync but blocks the calling thread on the
        /// request and the filter through .Result.
        /// </summary>
        public IEnumerable<EquipStubEntity> GetItems(bool forceRefresh = false)
        {
            if (
                    ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes)
                    || forceRefresh == true
                    || (entityItems == null)
                    || (entityItems.Count == 0)
                )
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;

                var serviceResponse = PipelineAppWebClient.Client.ActiveEquipment().Result;
                if (serviceResponse.Success)
                {
                    var itemList = new List<EquipStubEntity>();


                    itemList = new List<EquipStubEntity>(serviceResponse.Data);
                    if (itemList.Count > 0)
                    {
                        entityItems = new List<EquipStubEntity>(this.processItems(itemList).Result);
                    }
                }
            }

            return entityItems;
        }

        private async Task<IEnumerable<EquipStubEntity>> processItems(List<EquipStubEntity> itemList)
        {
            var oklist = new List<EquipStubEntity>();

            // Keeps only items flagged Active whose NORREVOUnitNo has visible text, in the order
            // the service returned them.
            foreach (var item in itemList.Where(x=>x.Active && x.NORREVOUnitNo.IsNotNullOrEmptyOrWhitespace()).ToList())
            {
                oklist.Add(item);
            }

            return await Task.FromResult(oklist);
        }

        public async Task<IEnumerable<EquipStubEntity >> GetItemListAlternativeIDAsync(string alternativeID)
        {
            var aList = alternativeID.Split("|");

            return await Task.FromResult(new List<EquipStubEntity>());
        }
    }
}
