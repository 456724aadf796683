/*
 * Caches the time-sheet equipment list from the web client in a static in-memory list that every
 * instance shares, refreshing it on read when it is old, empty or a refresh is forced. Reads go
 * through GetItemsAsync or the blocking GetItems, which clear the list, stamp the time, call
 * TimeSheetEquipmentList and copy every returned item in through processItems. The add, update,
 * delete and lookup methods then act on that same list by EqID. Unlike the stub store,
 * GetItemAsync forces a fetch first when the cache holds nothing. Constructing any instance resets
 * the shared list to empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using Microsoft.Maui.Graphics.Text;
using System.Net.NetworkInformation;
using Microsoft.Maui.ApplicationModel;
using Microsoft.VisualBasic.FileIO;
using System.Security.Policy;


namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class EquipmentDataStore : IDataStore<PipeLineEquipmentEntity >
    {

        #region Vars

        static List<PipeLineEquipmentEntity> entityItems;
        /// <summary>
        /// Cache lifetime in minutes: fetched data is kept for about 16.7 hours before a read
        /// refetches it.
        /// </summary>
        private static double refreshMinutes = 1000.0;
        /// <summary>
        /// Set one day back (1440 minutes), so the very first read counts as stale.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        #endregion


        public EquipmentDataStore()
        {
            var today = DateTime.Today;
            EquipmentDataStore.entityItems = new List<PipeLineEquipmentEntity>();

        }

        public async Task<bool> AddItemAsync(PipeLineEquipmentEntity item)
        {
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();

            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(PipeLineEquipmentEntity item)
        {
            // Removes the first entry with the same EqID and appends the new item, so the updated
            // item moves to the end of the list.
            var oldItem = entityItems.Where(
            (PipeLineEquipmentEntity arg) =>
                arg.EqID == item.EqID
            ).FirstOrDefault();
            entityItems.Remove(oldItem);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            // Removes only the first entry with that EqID; the method returns true whether or not
            // anything matched.
            var oldItem = entityItems.Where(
                (PipeLineEquipmentEntity arg) =>
                arg.EqID == id
                ).FirstOrDefault();
            entityItems.Remove(oldItem);

            return await Task.FromResult(true);
        }

        public async Task<PipeLineEquipmentEntity > GetItemAsync(string id)
        {
            // An empty cache triggers a forced load so a lookup by EqID can succeed on first use;
            // if that fetch fails, the lookup returns null.
            if (entityItems == null || entityItems.Count == 0)
            {
                await GetItemsAsync(true);
            }


            return await Task.FromResult(entityItems.FirstOrDefault(s => s.EqID == id));
        }


        public async Task<IEnumerable<PipeLineEquipmentEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            if (
                    ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes)
                    || forceRefresh == true
                    || (entityItems == null)
                    || (entityItems.Count == 0)
                )
            {
                // Clearing before the request means a failed response leaves the cache empty, and
                // the empty check then causes a retry on the next read.
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;

                var serviceResponse = await PipelineAppWebClient.Client.TimeSheetEquipmentList();
                if (serviceResponse.Success)
                {
                    var itemList = new List<PipeLineEquipmentEntity>();

                    // A new list is built from the response, so later edits to the cache do not
                    // change the response's collection.
                    itemList = new List<PipeLineEquipmentEntity>(await Task.Run(() => serviceResponse.Data));

                    if (itemList.Count > 0)
                    {
                        entityItems = new List<PipeLineEquipmentEntity>(await this.processItems(itemList));
                    }
                }
            }

            return await Task.FromResult(entityItems);
        }

        public IEnumerable<PipeLineEquipmentEntity> GetItems(bool forceRefresh = false)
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

                // Blocks on the request with .Result and otherwise follows the same refresh rules
                // and steps as GetItemsAsync.
                var serviceResponse = PipelineAppWebClient.Client.TimeSheetEquipmentList().Result;
                if (serviceResponse.Success)
                {
                    var itemList = new List<PipeLineEquipmentEntity>();


                    itemList = new List<PipeLineEquipmentEntity>(serviceResponse.Data);
                    if (itemList.Count > 0)
                    {
                        entityItems = new List<PipeLineEquipmentEntity>(this.processItems(itemList).Result);
                    }
                }
            }

            return entityItems;
        }

        /// <summary>
        /// Unlike the stub store's version, applies no filter: every item is copied into a new list
        /// in service order.
        /// </summary>
        private async Task<IEnumerable<PipeLineEquipmentEntity>> processItems(List<PipeLineEquipmentEntity> itemList)
        {
            var oklist = new List<PipeLineEquipmentEntity>();

            foreach (var item in itemList)
            {
                oklist.Add(item);
            }

            return await Task.FromResult(oklist);
        }

        public async Task<IEnumerable<PipeLineEquipmentEntity >> GetItemListAlternativeIDAsync(string alternativeID)
        {
            var aList = alternativeID.Split("|");

            return await Task.FromResult(new List<PipeLineEquipmentEntity>());
        }
    }
}
