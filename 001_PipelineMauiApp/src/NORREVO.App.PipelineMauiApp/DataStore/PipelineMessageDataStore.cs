/*
 * Caches pipeline messages from the web client in a static list that every instance shares and
 * each new instance resets. GetItemsAsync reloads the whole list from the Messages call after 90
 * minutes, when forced, or when the list is empty. GetItemAsync fetches one message through
 * ViewMessage and writes it into the cache. The other methods only read or edit the cached list,
 * matching by PipelineMessageKey.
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
    public class PipelineMessageDataStore : IDataStore<PipelineMessageEntity>
    {
        private static double refreshMinutes = 90;
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
        static List<PipelineMessageEntity> entityItems;

        public PipelineMessageDataStore()
        {
            DateTime todayDate = DateTime.Today;
            entityItems = new List<PipelineMessageEntity>();
        }

        public async Task<bool> AddItemAsync(PipelineMessageEntity item)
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
        /// Replaces the message with the same PipelineMessageKey, or just appends when none
        /// matches; either way the updated message ends up last.
        /// </summary>
        public async Task<bool> UpdateItemAsync(PipelineMessageEntity item)
        {
            var oldItem = entityItems.Where((PipelineMessageEntity arg) => arg.PipelineMessageKey == item.PipelineMessageKey)?.FirstOrDefault();
            entityItems.Remove(oldItem);
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            // The key is compared in string form, so id must equal PipelineMessageKey.ToString()
            // exactly.
            var oldItem = entityItems.Where((PipelineMessageEntity arg) => arg.PipelineMessageKey.ToString() == id)?.FirstOrDefault();
            if (oldItem != null)
            {
                entityItems.Remove(oldItem);
            }
            
            return await Task.FromResult(true);
        }

        public async Task<PipelineMessageEntity> GetItemAsync(string id)
        {
            ServiceResponse<PipelineMessageEntity> response = await PipelineAppWebClient.Client.ViewMessage(id);
            if (response.Success)
            {
                PipelineMessageEntity data = await Task.Run(() => response.Data);
                // Only a message whose EmpID passes IsNotNullOrEmptyOrWhitespace is cached and
                // returned; otherwise, and on a failed response, a new blank entity comes back, so
                // callers do not get null.
                if (data != null && data.EmpID.IsNotNullOrEmptyOrWhitespace())
                {                    
                    await UpdateItemAsync(data);
                    return (await Task.FromResult(data));
                }
                else
                {
                    return (await Task.FromResult(new PipelineMessageEntity()));    
                }                
            }
            else
            {
                return (await Task.FromResult(new PipelineMessageEntity()));
            }

        }

        public async Task<IEnumerable<PipelineMessageEntity>> GetItemListAsync(string parentId)
        {
            return (await Task.FromResult(entityItems));
        }

        public async Task<IEnumerable<PipelineMessageEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems.Clear();
                refreshedDateTime = DateTime.Now;
                // Example: refreshed at 08:00, calls until 09:30 use the cache and the first call
                // after that reloads.
                ServiceResponse<List<PipelineMessageEntity>> responseGroups = await PipelineAppWebClient.Client.Messages();

                if (responseGroups.Success)
                {
                    var items = new List<PipelineMessageEntity>();
                    items = new List<PipelineMessageEntity>(await Task.Run(() => responseGroups.Data));
                    if (items.Count > 0)
                    {
                        // Replaces the list object itself, so callers holding the earlier
                        // reference keep the list emptied above; with zero items returned, the
                        // cleared list stays.
                        entityItems = new List<PipelineMessageEntity>(items);
                    }
                }
            }

            return await Task.FromResult(entityItems);
        }

        /// <summary>
        /// Returns the cache as is; forceRefresh is ignored and nothing is fetched.
        /// </summary>
        public IEnumerable<PipelineMessageEntity> GetItems(bool forceRefresh = false)
        {
            return (entityItems);
        }

        public async Task<IEnumerable<PipelineMessageEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            return await Task.FromResult(entityItems);
        }

    }
}
