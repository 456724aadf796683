/*
 * Fetches one question-options entity by id through the web client's ViewQuestion call and holds
 * no data of its own. Add, update and delete report success without changing anything, and every
 * list method returns a new empty list.
 */
using System;
using System.Collections.Generic;
using NORREVO.Common;
using NORREVO.Entities;
using System.Threading.Tasks;
using NORREVO.App.PipelineMauiApp.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;


namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class PipelineQuestionOptionsDataStore : IDataStore<QuestionOptionsEntity>
    {
        private static double refreshMinutes = 90;
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Nothing in this class adds to this list; the constructor and ClearAllItemsAsync only
        /// empty it.
        /// </summary>
        static List<QuestionOptionsEntity> entityItems;

        public PipelineQuestionOptionsDataStore()
        {
            DateTime todayDate = DateTime.Today;
            entityItems = new List<QuestionOptionsEntity>();
        }

        /// <summary>
        /// Returns true with no effect, so a true result does not mean the item was stored.
        /// </summary>
        public async Task<bool> AddItemAsync(QuestionOptionsEntity item)
        {            
            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(QuestionOptionsEntity item)
        {            
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
                        
            return await Task.FromResult(true);
        }

        public async Task<QuestionOptionsEntity> GetItemAsync(string id)
        {
            ServiceResponse<QuestionOptionsEntity> response = await PipelineAppWebClient.Client.ViewQuestion(id);
            if (response.Success)
            {                
                // On success response.Data is handed back unchanged, so callers get whatever the
                // service sent, null included; a failed response yields a new blank entity
                // instead.
                return (await Task.FromResult(await Task.Run(() => response.Data)));
            }
            else
            {
                return (await Task.FromResult(new QuestionOptionsEntity()));
            }

        }

        /// <summary>
        /// parentId is not used; the result is always empty.
        /// </summary>
        public async Task<IEnumerable<QuestionOptionsEntity>> GetItemListAsync(string parentId)
        {
            return (await Task.FromResult(new List<QuestionOptionsEntity>()));
        }

        public async Task<IEnumerable<QuestionOptionsEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            return await Task.FromResult(new List<QuestionOptionsEntity>());

        }

        public IEnumerable<QuestionOptionsEntity> GetItems(bool forceRefresh = false)
        {
            return (new List<QuestionOptionsEntity>());
        }

        public async Task<IEnumerable<QuestionOptionsEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            return await Task.FromResult(new List<QuestionOptionsEntity>());
        }

    }
}
