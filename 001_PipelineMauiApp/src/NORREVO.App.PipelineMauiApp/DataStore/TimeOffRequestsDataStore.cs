/*
 * Keeps an in-memory, process-wide cache of the current user's time-off requests and syncs it with
 * the pipeline web client. GetItemsAsync and GetItems reload the cache from MyVacationRequests
 * when it is empty, stale or a refresh is forced. AddItemAsync and DeleteItemAsync convert a view
 * item to an EmpVacationRequestEntity, post it, and fold the server's answer back into the cache.
 * Every item placed in the cache passes through processSingleItem, which fills in the display
 * strings and the read-only flag. The cache and refresh time are static, so all instances share
 * them, and Add and Delete report most failures through Shell alerts and return false.
 */
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class TimeOffRequestsDataStore : IDataStore<TimeOffRequestViewWrapper>
    {
        /// <summary>
        /// Shared by every instance. A successful load with at least one result replaces this
        /// reference with a fresh list.
        /// </summary>
        static List<TimeOffRequestViewWrapper>? entityItems;
        /// <summary>
        /// Cache lifetime in minutes; a load older than this triggers a reload on the next get
        /// call.
        /// </summary>
        static double refreshMinutes = 90;
        /// <summary>
        /// Starts a day in the past, so the first get call sees about 1440 minutes elapsed, which
        /// is above the 90-minute limit, and loads.
        /// </summary>
        static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);

        public TimeOffRequestsDataStore()
        {
            DateTime today = DateTime.Today;
            // Each construction replaces the shared list with an empty one. Creating another
            // instance therefore drops the cache for all instances and forces the next get to
            // reload, because the count is zero.
            entityItems = new List<TimeOffRequestViewWrapper>();
        }

        /// <summary>
        /// Posts a new request and, only when the server reports it saved, appends the formatted
        /// server copy to the cache; the bool says whether that happened.
        /// </summary>
        public async Task<bool> AddItemAsync(TimeOffRequestViewWrapper item)
        {
            bool ret = false;
            try
            {
                EmpVacationRequestEntity newVacationRequest = await ConvertTimeoffRequestViewWrapperToEmpVacationRequestEntity(item);

                var response = await PipelineAppWebClient.Client.SaveVacationRequest(newVacationRequest);
                ret = response.Success;
                if (response.Success)
                {
                    // Task.Run only hands back the Data already received; no further request is
                    // made.
                    TimeOffRequestResponseWrapper postResults = await Task.Run(() => { return response.Data; });
                    TimeOffRequestViewWrapper newItem = new TimeOffRequestViewWrapper(postResults.VacationRequest);

                    if (postResults.Saved)
                    {
                        // need a default because the call was unable to pass the current datetime to keep timezone correct
                        newItem.RequestDate = DateTime.Now;
                        // The other fields come from the server's VacationRequest, but EmpID and
                        // the note are taken from the submitted item.
                        newItem.EmpID = item.EmpID;
                        newItem.EmployeeNote = item.EmployeeNote;
                        // .Result does not block here, because processSingleItem only awaits
                        // already completed tasks.
                        entityItems.Add(processSingleItem(newItem).Result);
                        ret = true;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Error", postResults.ErrorMessage, "OK");
                        ret = false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Error", response.Message, "OK");
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
                ret = false;
            }
            return await Task.FromResult(ret);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            // Ignores its flag and empties the shared cache, so the next get call reloads because
            // the count is zero.
            entityItems!.Clear();
            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(TimeOffRequestViewWrapper item)
        {
            // Matches by key. If nothing matches, oldItem is null, Remove returns false without
            // throwing, and the item is still appended.
            var oldItem = entityItems.Where((TimeOffRequestViewWrapper arg) => arg.EmpVacationRequestKey == item.EmpVacationRequestKey).FirstOrDefault();
            entityItems.Remove(oldItem);
            entityItems.Add(processSingleItem(item).Result);

            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            bool ret = false;
            try
            {
                var oldItem = entityItems.Where((TimeOffRequestViewWrapper arg) => arg.EmpVacationRequestKey.ToString() == id).FirstOrDefault();

                // An unknown id leaves oldItem null, so this line throws and the catch below shows
                // the exception message and returns false. Only NeedsApproval requests, the same
                // ones processSingleItem leaves editable, may be cancelled.
                if (oldItem.RequestStatus != VacationRequestStatus.NeedsApproval)
                {
                    await Shell.Current.DisplayAlert("Can Not Cancel", "Only non-approved requests can be cancelled.", "OK");
                    return await Task.FromResult(false);
                }

                EmpVacationRequestEntity canceledEntity = await ConvertTimeoffRequestViewWrapperToEmpVacationRequestEntity(oldItem);

                var response = await PipelineAppWebClient.Client.CancelVacationRequest(canceledEntity);
                ret = response.Success;
                if (response.Success)
                {
                    TimeOffRequestResponseWrapper postResults = await Task.Run(() => { return response.Data; });
                    TimeOffRequestViewWrapper newItem = new TimeOffRequestViewWrapper(postResults.VacationRequest);

                    if (postResults.Saved)
                    {
                        // Status is set to Canceled locally, so the cache shows the cancellation
                        // whatever status the returned request holds.
                        newItem.RequestStatus = VacationRequestStatus.Canceled;

                        // passed on mobile save
                        newItem.RequestDate = oldItem.RequestDate;
                        newItem.EmpID = oldItem.EmpID;
                        newItem.EmployeeNote = oldItem.EmployeeNote;

                        // Replaces the cached entry with the same key and reformats it, so
                        // StatusText becomes Cancelled and IsReadOnly becomes true.
                        await UpdateItemAsync(newItem);
                        ret = true;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Error", postResults.ErrorMessage, "OK");
                        ret = false;
                    }
                }
                else
                {
                    // A failed web response returns false without an alert, unlike AddItemAsync.
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
                ret = false;
            }
            return await Task.FromResult(ret);
        }

        public async Task<TimeOffRequestViewWrapper?> GetItemAsync(string id)
        {
            // Compares keys as strings, so id must match the key's ToString form; returns null
            // when nothing matches and never triggers a reload.
            return await Task.FromResult(entityItems!.FirstOrDefault(s => s.EmpVacationRequestKey.ToString() == id));
        }

        public async Task<IEnumerable<TimeOffRequestViewWrapper>> GetItemsAsync(bool forceRefresh = false)
        {
            // Reloads when the last load is over 90 minutes old, when forced, or when the cache is
            // empty. For example, 100 minutes elapsed gives 100 > 90 and reloads, while exactly 90
            // does not.
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems!.Clear();
                // The timestamp is set before the request, so a failed or empty response still
                // counts as a refresh. The empty cache will still force another load on the next
                // call.
                refreshedDateTime = DateTime.Now;

                var response = await PipelineAppWebClient.Client.MyVacationRequests();
                if (response.Success)
                {
                    List<TimeOffRequestViewWrapper> temp = new List<TimeOffRequestViewWrapper>();
                    temp = new List<TimeOffRequestViewWrapper>(await Task.Run(() => { return response.Data!; }));
                    // An empty result keeps the cleared list; only a non-empty result replaces the
                    // reference with formatted items.
                    if (temp.Count > 0)
                    {
                        entityItems = new List<TimeOffRequestViewWrapper>(await processItems(temp));
                    }
                }
            }
            return await Task.FromResult(entityItems);
        }

        /// <summary>
        /// Synchronous twin of GetItemsAsync with the same refresh rule. It waits on the web call
        /// with .Result, so the calling thread is held until the response arrives.
        /// </summary>
        public IEnumerable<TimeOffRequestViewWrapper> GetItems(bool forceRefresh = false)
        {
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh || entityItems == null || entityItems.Count == 0)
            {
                entityItems!.Clear();
                refreshedDateTime = DateTime.Now;

                var response = PipelineAppWebClient.Client.MyVacationRequests().Result;
                if (response.Success)
                {
                    List<TimeOffRequestViewWrapper> temp = new List<TimeOffRequestViewWrapper>();
                    temp = new List<TimeOffRequestViewWrapper>(response.Data!);
                    if (temp.Count > 0)
                    {
                        entityItems = new List<TimeOffRequestViewWrapper>(processItems(temp).Result);
                    }
                }
            }
            return entityItems;
        }

        /// <summary>
        /// Formats items one at a time and returns the processSingleItem results in input order.
        /// </summary>
        async Task<IEnumerable<TimeOffRequestViewWrapper>> processItems(List<TimeOffRequestViewWrapper> itemList)
        {
            List<TimeOffRequestViewWrapper> returnList = new List<TimeOffRequestViewWrapper>();
            foreach (TimeOffRequestViewWrapper item in itemList)
            {
                returnList.Add(await processSingleItem(item));
            }
            return await Task.FromResult(returnList);
        }

        async Task<TimeOffRequestViewWrapper> processSingleItem(TimeOffRequestViewWrapper timeOffItem)
        {
            TimeOffRequestViewWrapper ret = new TimeOffRequestViewWrapper();
            // Works on the Clone result rather than timeOffItem, so the display fields are set on
            // that object; the instance created on the line above is replaced.
            ret = (TimeOffRequestViewWrapper)timeOffItem.Clone();

            if (ret.StartingDate == null || ret.EndingDate == null)
            {
                ret.TitleText = "Date Error, please contact support";
            }
            else
            {
                // Shows the start as month and day, and the return as month, day and two-digit
                // year.
                ret.TitleText = "Start: " + ret.StartingDate!.Value.ToString("MMM d") + " - Return: " + ret.EndingDate!.Value.ToString("MMM d, yy");
            }

            ret.SubText = string.Empty;
            if (ret.Bereavement)
            {
                // Ends with a newline so the bank or day totals appended below start on their own
                // line.
                ret.SubText = "Bereavement Away Time\n";
            }
            // Hourly staff see banked hours, and salaried staff see paid and unpaid days. A
            // missing value prints as 0, and n1 gives one decimal, so 3 becomes 3.0 and 1.5 stays
            // 1.5 in an English culture.
            if (ret.EmployeeType == ExplorerEmployeeType.Hourly)
            {
                if (ret.HourlyBankRequested == null)
                {
                    ret.SubText += "Hourly Bank Used: 0";
                }
                else
                {
                    ret.SubText += "Hourly Bank Used: " + ret.HourlyBankRequested.Value.ToString("n1");
                }
            }
            else if (ret.EmployeeType == ExplorerEmployeeType.Salary)
            {
                if (ret.DaysRequested == null && ret.UnpaidDaysRequested == null)
                {
                    ret.SubText += "Paid: 0 - Unpaid: 0";
                }
                else if (ret.DaysRequested == null)
                {
                    ret.SubText += "Paid: 0 - Unpaid: " + ret.UnpaidDaysRequested!.Value.ToString("n1");
                }
                else if (ret.UnpaidDaysRequested == null)
                {
                    ret.SubText += "Paid: " + ret.DaysRequested.Value.ToString("n1") + " - Unpaid: 0";
                }
                else
                {
                    ret.SubText += "Paid: " + ret.DaysRequested.Value.ToString("n1") + " - Unpaid: " + ret.UnpaidDaysRequested.Value.ToString("n1");
                }
            }
            else
            {
                ret.SubText += "Employee Type Error, please contact support";
            }

            // Only NeedsApproval leaves the request editable; every other listed status is
            // read-only.
            switch (ret.RequestStatus)
            {
                case VacationRequestStatus.Approved:
                    ret.StatusText = "Approved";
                    ret.IsReadOnly = true;
                    break;
                case VacationRequestStatus.Canceled:
                    ret.StatusText = "Cancelled";
                    ret.IsReadOnly = true;
                    break;
                case VacationRequestStatus.NeedsApproval:
                    ret.StatusText = "Needs Approval";
                    ret.IsReadOnly = false;
                    break;
                case VacationRequestStatus.PartiallyProcessed:
                    ret.StatusText = "Partially Processed";
                    ret.IsReadOnly = true;
                    break;
                case VacationRequestStatus.Processed:
                    ret.StatusText = "Processed";
                    ret.IsReadOnly = true;
                    break;
                case VacationRequestStatus.Rejected:
                    ret.StatusText = "Rejected";
                    ret.IsReadOnly = true;
                    break;
                default:
                    // An unlisted status keeps whatever IsReadOnly value the cloned item carried.
                    ret.StatusText = "Unkown";
                    break;
            }

            return await Task.FromResult(ret);
        }

        /// <summary>
        /// Copies the view wrapper field by field into the entity sent to the server and marks it
        /// new and not deleted. SetStartingDate and SetEndingDate then apply the nullable
        /// StartingDate and EndingDate after the initializer's StartDate and EndDate.
        /// </summary>
        public async Task<EmpVacationRequestEntity> ConvertTimeoffRequestViewWrapperToEmpVacationRequestEntity(TimeOffRequestViewWrapper item)
        {
            EmpVacationRequestEntity newVacationRequest = new EmpVacationRequestEntity
            {
                EmpVacationRequestKey = item.EmpVacationRequestKey,
                Bereavement = item.Bereavement,
                CreatedBy = item.CreatedBy,
                CreatedDate = item.CreatedDate,
                DaysRequested = item.DaysRequested,
                EmpID = item.EmpID,
                EmployeeName = item.EmployeeName,
                EmployeeNote = item.EmployeeNote,
                EmployeeType = item.EmployeeType,
                EndDate = item.EndDate,
                HourlyBankRequested = item.HourlyBankRequested,
                IsDeleted = false,
                IsNew = true,
                RequestDate = item.RequestDate,
                RequestStatus = item.RequestStatus,
                StartDate = item.StartDate,
                UnpaidDaysRequested = item.UnpaidDaysRequested,

                AccruedDate = item.ApprovalDate,
                ApprovalDate = item.ApprovalDate,
                ApprovalNote = item.ApprovalNote,
                ApprovedById = item.ApprovedById,
                ApprovedByName = item.ApprovedByName,
                ModifiedBy = item.ModifiedBy,
                ModifiedDate = item.ModifiedDate,
                ProcessedById = item.ProcessedById,
                ProcessedByName = item.ProcessedByName,
                ProcessedDate = item.ProcessedDate,
                ProcessingNote = item.ProcessingNote
            };
            newVacationRequest.SetStartingDate(item.StartingDate);
            newVacationRequest.SetEndingDate(item.EndingDate);

            return await Task.FromResult(newVacationRequest);
        }

        /// <summary>
        /// Whatever the input, the result is an empty list, so callers that need items must use
        /// GetItemsAsync.
        /// </summary>
        public async Task<IEnumerable<TimeOffRequestViewWrapper>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            // ID format is EmpID|EndingDate
            var kvp = alternativeID.Split("|");

            // not needed for this entity, always get the current user
            return await Task.FromResult(new List<TimeOffRequestViewWrapper>());
        }
    }
}
