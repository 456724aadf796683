/*
 * Generic item-store contract: add, update, delete by string id, clear, and single and list
 * fetches (one of them synchronous) with an optional forced refresh, plus lookup by alternative
 * id.
 */
namespace NORREVO.App.PipelineMauiApp.Services;

public interface IDataStore<T>
{
    Task<bool> AddItemAsync(T item);
    Task<bool> UpdateItemAsync(T item);
    Task<bool> DeleteItemAsync(string id);
    Task<bool> ClearAllItemsAsync(bool f);
    Task<T> GetItemAsync(string id);
    Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    IEnumerable<T> GetItems(bool forceRefresh = false);
    Task<IEnumerable<T>> GetItemListAlternativeIDAsync(string alternativeID);
}
