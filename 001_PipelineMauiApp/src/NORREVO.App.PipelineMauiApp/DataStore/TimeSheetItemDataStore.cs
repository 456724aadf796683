/*
 * Keeps an in-memory list of time sheet entries and sends adds and deletes through
 * PipelineAppWebClient before changing that list. Each server response is checked first for
 * Success and then for its save-level flag. A Warning is shown in a Shell alert and the change is
 * still accepted, while an Error is shown and the change is rejected. The list is static, so all
 * instances share it, and each constructor call replaces it with an empty list. Lookups, updates
 * and filtering run locally on SEmpTID and HEmpTID without contacting the server.
 */
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using System.Net.NetworkInformation;

namespace NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.Entities;

public   class   TimeSheetItemDataStore
{
    private static double    refreshMinutes = 1000;
    private static DateTime  refreshedDateTime = DateTime.Now.AddDays(-1);
    private static
    List<TimeSheetItemEntity> entityItems;

    /// <summary>
    /// The local list grows only when the server call succeeds and the level flag is not Error. A
    /// Warning, a null flag or any other value falls through the switch to the Add below.
    /// </summary>
    public async Task<bool>         AddItemAsync(TimeSheetItemEntity item)
    {
	    var response = await PipelineAppWebClient.Client.SaveTimeSheetEntry(item);
	    if (response?.Success == true)
	    {
		    switch (response?.Data?.ErrorSaveLevelFlagEnum)
		    {
		    case  TimeEntrySaveErrorLevelFlag.Warning:
		    {
			    await Shell.Current.DisplayAlert("Error", 
				    "Saved with errors.\n" + Error(response?.Data?.ErrorSaveDescFlagEnum), "Ok");
			    break;
		    }
		    case  TimeEntrySaveErrorLevelFlag.Error:
		    {
			    await Shell.Current.DisplayAlert("Error", 
				    "Could not save. \n" + Error(response?.Data?.ErrorSaveDescFlagEnum), "Ok");
			    return false;
		    }
		    }
	    }
	    else
	    {
		    await Shell.Current.DisplayAlert("Error", 
			    "Issue with sending delete request to Pipeline Server.", "Ok");
		    return false;
	    }

	    entityItems.Add(item);
	    return await Task.FromResult(true);
    }

    public async Task<bool>         ClearAllItemsAsync(bool f)
    {
        entityItems.Clear();
        return await Task.FromResult(true);
    }
    public async Task<bool>         UpdateItemAsync(TimeSheetItemEntity item)
    {
        // Matches on SEmpTID. With no match, oldItem is null, Remove finds nothing and the item is
        // simply appended, so an update also acts as an insert. The replacement goes to the end of
        // the list, so its position is not kept.
        TimeSheetItemEntity oldItem = entityItems.Where((TimeSheetItemEntity arg) => arg.SEmpTID == item.SEmpTID).FirstOrDefault();
        entityItems.Remove(oldItem);
        entityItems.Add(item);

        return await Task.FromResult(true);
    }
    public async Task<bool>         DeleteItemAsync(string id)
    {
	    // The entity is looked up in the local list first, and the server receives whatever
	    // FirstOrDefault returns for id.
	    ServiceResponse<TimeSheetItemEntity> response 
	        = await PipelineAppWebClient.Client.RemoveTimeSheetSubItem(
		        entityItems.FirstOrDefault(s => s.SEmpTID == id));

	    if (response?.Success == true)
	    {
		    switch (response?.Data?.ErrorSaveLevelFlagEnum)
		    {
		    case TimeEntrySaveErrorLevelFlag.Warning:
		    {
			    await Shell.Current.DisplayAlert("Error", 
				    "Deleted with errors. \n" + Error(response?.Data?.ErrorSaveDescFlagEnum), "Ok");
			    break;
		    }
		    case TimeEntrySaveErrorLevelFlag.Error:
		    {
			    await Shell.Current.DisplayAlert("Error", 
				    "Could not delete. \n" + Error(response?.Data?.ErrorSaveDescFlagEnum), "Ok");
			    return await Task.FromResult(false);
		    }
		    }
	    }
	    else
	    {
		    await Shell.Current.DisplayAlert("Error", 
			    "Issue with sending delete request to Pipeline Server.", "Ok");
		    return await Task.FromResult(false);
	    }

	    // Local removal happens only after the server accepted the delete with a non-Error level.
	    TimeSheetItemEntity oldItem = entityItems.Where((TimeSheetItemEntity arg) => arg.SEmpTID == id).FirstOrDefault();
        entityItems.Remove(oldItem);

	    return await Task.FromResult(true);
    }
    public async Task<TimeSheetItemEntity>                  GetItemAsync(string id)
    {
        return await Task.FromResult(entityItems.FirstOrDefault(s => s.SEmpTID == id));
    }

    public async Task<IEnumerable<TimeSheetItemEntity>>     GetItemListAsync(string parentId)
    {
        // ToList builds a separate list of the entries whose HEmpTID equals parentId, so changing
        // that result does not alter the cache.
        return await Task.FromResult(entityItems.Where((TimeSheetItemEntity s) => s.HEmpTID == parentId).ToList());
    }

    public async Task<IEnumerable<TimeSheetItemEntity>>     GetItemsAsync(bool forceRefresh = false)
    {
        // Unlike GetItemListAsync, this returns the shared static list itself, so changes a caller
        // makes show up in every instance.
        return await Task.FromResult(entityItems);
    }

    public IEnumerable<TimeSheetItemEntity>                 GetItems(bool forceRefresh = false)
    {
	    return entityItems;
    }

    private async Task<IEnumerable<TimeSheetItemEntity>>    processItems(List<TimeSheetItemEntity> itemList)
    {
        // Shallow copy that keeps the same entity objects in the same order.
        List<TimeSheetItemEntity>   newItemsToReturn = new List<TimeSheetItemEntity>();

        foreach (TimeSheetItemEntity item in itemList)
        {
            newItemsToReturn.Add(item);
        }
    
        return await Task.FromResult(newItemsToReturn);
    }

    public async Task<IEnumerable<TimeSheetItemEntity>>     GetItemListAlternativeIDAsync(string alternativeID)
    {
        string[]    splits = alternativeID.Split("|");
        return await Task.FromResult(new List<TimeSheetItemEntity>());
    }

    public  TimeSheetItemDataStore()
    {
        DateTime    firstWeekDate   = DateTime.Today;

        // Assigning the static field here discards the entries held by any earlier instance.
        entityItems    = new List<TimeSheetItemEntity>();
    }

    private string Error(TimeEntrySaveErrorFlag? error)
    {
	    // A null flag gives "No error exists.". A non-null flag that no case lists skips the
	    // switch and reaches the generic message at the end.
	    if (error != null)
	    {
		    switch (error)
		    {
		    case TimeEntrySaveErrorFlag.CannotSaveDay_AlreadyExists_AnotherRecordId:
			    return "Day already exists with another ID.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_UnAuthourizedUser:
			    return "User not autorized.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_InactiveEmployee:
			    return "Employee not active.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_PayPeriodIsLocked_IsClosedOut:
			    return "Pay period is locked.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_ThisWeekHasBeenApproved:
			    return "Week has already been approved.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_ThisDayHasBeenApproved:
			    return "Day has already been approved.";
		    case TimeEntrySaveErrorFlag.CannotSaveDay_ThisDayIsManagerLocked:
			    return "Day is locked by your manager.";
		    }
	    }
	    else
	    {
		    return "No error exists.";
	    }

	    return "Unknown error. Please submit a support ticket.";
    }
}
