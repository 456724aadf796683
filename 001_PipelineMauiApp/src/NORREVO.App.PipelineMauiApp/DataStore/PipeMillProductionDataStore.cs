/*
 * Caches pipe mill production records from the web client's PLCProductionOutput call in static
 * fields, so every instance shares one list and one refresh time. GetItemsAsync and GetItems
 * refill the list when it is stale, empty or a refresh is forced, and otherwise return it as
 * cached. Add, update, delete and single lookup work only on that list, match records by
 * NORREVORolledID, and never call the service.
 */
using System;
using System.Collections.Generic;
using NORREVO.Common;
using NORREVO.Entities;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.App.PipelineMauiApp.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;


namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class PipeMillProductionDataStore : IDataStore<PipeMillProductionEntity>
    {
        /// <summary>
        /// Shared by all instances; the constructor replaces it, so creating a new store drops
        /// whatever an earlier instance had cached.
        /// </summary>
        private static List<PipeMillProductionEntity> entityItems = new List<PipeMillProductionEntity>();
        private static double refreshMinutes = 20;
        /// <summary>
        /// Starts a day in the past, so the first read after startup is already outside the
        /// 20-minute window and fetches.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        public PipeMillProductionDataStore()
        {
            DateTime todayDate = DateTime.Today;
            entityItems = new List<PipeMillProductionEntity>();
        }

        public async Task<bool> AddItemAsync(PipeMillProductionEntity item)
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
        /// Replaces the first record with the same NORREVORolledID; the new record goes to the end,
        /// so list order shifts after each update.
        /// </summary>
        public async Task<bool> UpdateItemAsync(PipeMillProductionEntity item)
        {
            var oldItem = entityItems.Where((PipeMillProductionEntity arg) => arg.NORREVORolledID == item.NORREVORolledID)?.FirstOrDefault();
            entityItems.Remove(oldItem);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var oldItem = entityItems.Where((PipeMillProductionEntity arg) => arg.NORREVORolledID == id)?.FirstOrDefault();
            entityItems.Remove(oldItem);            
            return await Task.FromResult(true);
        }

        public async Task<PipeMillProductionEntity> GetItemAsync(string id)
        {

            return await Task.FromResult(entityItems.FirstOrDefault(s => s.NORREVORolledID == id));
        }

        /// <summary>
        /// parentId is not consulted and nothing is refreshed; the cached list comes back as it
        /// stands.
        /// </summary>
        public async Task<IEnumerable<PipeMillProductionEntity>> GetItemListAsync(string parentId)
        {
            return await Task.FromResult(entityItems);
        }

        public async Task<IEnumerable<PipeMillProductionEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            // Example: refreshed at 10:00, a call at 10:15 returns the cache and a call at 10:21
            // fetches again.
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                // The time is set before the call, so a failed fetch still restarts the timer, but
                // the emptied list makes the next call retry through the Count == 0 test.
                refreshedDateTime = DateTime.Now;

                // The window ends at midnight starting tomorrow, so all of today is included.
                var endDate = DateTime.Now.AddDays(1).Date;                
                DateTime startDate;
                // Example: at 10:30 on the 20th the 14-day branch asks for midnight on the 6th
                // through midnight on the 21st.
                if (entityItems.Count == 0)
                { startDate = DateTime.Now.AddDays(-14).Date; }
                else
                { startDate = DateTime.Now.AddDays(0).Date; }
                ServiceResponse<List<PipeMillProductionEntity>> response = await PipelineAppWebClient.Client.PLCProductionOutput(startDate, endDate);

                if (response.Success)
                {
                    var items = new List<PipeMillProductionEntity>();
                    items = new List<PipeMillProductionEntity>(await Task.Run(() => response.Data));
                    if (items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            // Skips records the list already Contains, judged by the entity's own
                            // equality.
                            if (!entityItems.Contains(item))
                            { entityItems.Add(item); }

                        }
                    }
                }
            }

            return await Task.FromResult(entityItems);
        }
        /// <summary>
        /// Same refresh rule and window as GetItemsAsync, but it waits on the call's Result, so the
        /// calling thread is held until the service answers.
        /// </summary>
        public IEnumerable<PipeMillProductionEntity> GetItems(bool forceRefresh = false)
        {

            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;

                var endDate = DateTime.Now.AddDays(1).Date;
                DateTime startDate;
                if (entityItems.Count == 0)
                { startDate = DateTime.Now.AddDays(-14).Date; }
                else
                { startDate = DateTime.Now.AddDays(0).Date; }
                ServiceResponse<List<PipeMillProductionEntity>> response = PipelineAppWebClient.Client.PLCProductionOutput(startDate, endDate).Result;

                if (response.Success)
                {
                    var items = new List<PipeMillProductionEntity>();
                    items = new List<PipeMillProductionEntity>(response.Data);
                    if (items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            if (!entityItems.Contains(item))
                            { entityItems.Add(item); }

                        }
                    }
                }
            }

            return (entityItems);
        }

        /// <summary>
        /// Always returns a new empty list, whatever alternativeID holds.
        /// </summary>
        public async Task<IEnumerable<PipeMillProductionEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            string[] fieldStrings = alternativeID.Split('|');

            return await Task.FromResult(new List<PipeMillProductionEntity>());
        }

    }
}
