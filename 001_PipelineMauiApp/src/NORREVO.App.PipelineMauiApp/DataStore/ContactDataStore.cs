/*
 * Keeps contact entities in a static in-memory list that every instance shares. The list is filled
 * from the web client's contact list call and reused until it is more than 1440 minutes old, a
 * refresh is forced, or the list is empty. Add, update and delete only change the local list and
 * always report true. Entries are matched by EmpID. Department lookups read whatever the list
 * holds at the time and never fetch.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class ContactDataStore : IDataStore<PipelineContactEntity>
    {
        private static List<PipelineContactEntity> entityItems = new List<PipelineContactEntity>();
        /// <summary>
        /// Cache lifetime in minutes: 1440 is 24 hours, compared with the age of refreshedDateTime
        /// in GetItemsAsync.
        /// </summary>
        private static double refreshMinutes = 1440;
        /// <summary>
        /// Starts two days back, so the first GetItemsAsync call finds the cache older than
        /// refreshMinutes and fetches.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-2);

        public async Task<bool> AddItemAsync(PipelineContactEntity item)
        {
            entityItems.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            entityItems.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(PipelineContactEntity item)
        {
            // Removes every entry with the same EmpID before adding, so an update also inserts
            // when nothing matches and leaves a single entry; the item goes to the end, outside
            // the name order.
            entityItems.RemoveAll(x => x.EmpID == item.EmpID);
            entityItems.Add(item);
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            entityItems.RemoveAll(x => x.EmpID == id);
            return await Task.FromResult(true);
        }

        public async Task<PipelineContactEntity> GetItemAsync(string id)
        {
            return await Task.FromResult(entityItems.FirstOrDefault(x => x.EmpID == id));
        }

        public async Task<IEnumerable<PipelineContactEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems.Count == 0)
            {
                ServiceResponse<List<PipelineContactEntity>> response = await PipelineAppWebClient.Client.ContactList();
                // A failed response leaves the old list and timestamp untouched, so the next call
                // tries again.
                if (response.Success)
                {
                    // Replaces the whole list with a copy sorted by name rather than merging.
                    entityItems = response.Data.OrderBy(x => x.Name).ToList();
                    refreshedDateTime = DateTime.Now;
                }
            }

            return entityItems;
        }

        public IEnumerable<PipelineContactEntity> GetItems(bool forceRefresh = false)
        {
            return GetItemsAsync(forceRefresh).Result;
        }

        public async Task<IEnumerable<PipelineContactEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            // Never triggers a fetch, so on an empty list the result is empty.
            return await Task.FromResult(entityItems.Where(x => x.Department == alternativeID).ToList());
        }
    }
}
