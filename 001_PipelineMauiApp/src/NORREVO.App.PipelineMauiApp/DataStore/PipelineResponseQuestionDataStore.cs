/*
 * Holds the question stubs of one parent at a time. GetItemListAsync empties the shared static
 * list and refills it from the web client's Questions call for the given parentId, and the other
 * read methods then serve that list without touching the network. Lookups, updates and deletes
 * match on PipelineResponseQuestionKey, with its string form compared to the id argument. Each new
 * instance empties the list, so GetItemListAsync or AddItemAsync must run before lookups can find
 * anything.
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
    public class PipelineResponseQuestionDataStore : IDataStore<PipelineResponseQuestionStub>
    {
        private static double refreshMinutes = 90;
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Shared by all instances and reset by each constructor; it holds the questions of the
        /// last parentId loaded.
        /// </summary>
        static List<PipelineResponseQuestionStub> entityItems;

        public PipelineResponseQuestionDataStore()
        {
            DateTime todayDate = DateTime.Today;
            entityItems = new List<PipelineResponseQuestionStub>();
        }

        public async Task<bool> AddItemAsync(PipelineResponseQuestionStub item)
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
        /// Works as an upsert: an entry with the same key is removed first, and the new one is
        /// appended at the end.
        /// </summary>
        public async Task<bool> UpdateItemAsync(PipelineResponseQuestionStub item)
        {
            var oldItem = entityItems.Where((PipelineResponseQuestionStub arg) => arg.PipelineResponseQuestionKey == item.PipelineResponseQuestionKey)?.FirstOrDefault();
            if (oldItem != null)
            {
                entityItems.Remove(oldItem);
            }
            entityItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            var oldItem = entityItems.Where((PipelineResponseQuestionStub arg) => arg.PipelineResponseQuestionKey.ToString() == id)?.FirstOrDefault();
            if (oldItem != null)
            {
                entityItems.Remove(oldItem);
            }

            return await Task.FromResult(true);
        }

        public async Task<PipelineResponseQuestionStub> GetItemAsync(string id)
        {
            // The key is compared in string form; a miss returns a new blank stub rather than
            // null.
            PipelineResponseQuestionStub data = entityItems.FirstOrDefault(s => s.PipelineResponseQuestionKey.ToString() == id);
            if (data != null)
            {
                var pagetest = data.PipelineResponseQuestionKey;
            }
            else
            {
                return (await Task.FromResult(new PipelineResponseQuestionStub()));
            }
            return (await Task.FromResult(data));

        }

        public async Task<IEnumerable<PipelineResponseQuestionStub>> GetItemListAsync(string parentId)
        {
            var rTest = (DateTime.Now - refreshedDateTime).TotalMinutes;

            // Cleared before the request, so a failed call leaves the cache empty and returns an
            // empty list; no timer applies and every call reaches the service.
            entityItems.Clear();
            ServiceResponse<List<PipelineResponseQuestionStub>> response = await PipelineAppWebClient.Client.Questions(parentId);
            if (response.Success)
            {
                List<PipelineResponseQuestionStub> items = await Task.Run(() => response.Data);
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        entityItems.Add(item);
                    }
                }
            }

            // The returned object is the shared list itself, so a later call for another parentId
            // changes what an earlier caller is holding.
            return await Task.FromResult(entityItems);
        }

        /// <summary>
        /// Serves the cache without fetching; forceRefresh is ignored.
        /// </summary>
        public async Task<IEnumerable<PipelineResponseQuestionStub>> GetItemsAsync(bool forceRefresh = false)
        {
            return await Task.FromResult(entityItems);
        }

        public IEnumerable<PipelineResponseQuestionStub> GetItems(bool forceRefresh = false)
        {
            return (entityItems);
        }

        public async Task<IEnumerable<PipelineResponseQuestionStub>> GetItemListAlternativeIDAsync(string alternativeID)
        {            
            return await Task.FromResult(entityItems);
        }
    }
}
