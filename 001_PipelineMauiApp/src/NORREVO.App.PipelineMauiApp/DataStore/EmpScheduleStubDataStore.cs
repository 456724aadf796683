/*
 * Caches the scheduled employee shifts from PipelineAppWebClient.Client.ScheduledEmployeeShifts in
 * a static list shared by every instance. The list is refilled when it is older than 90 minutes,
 * when a caller forces it, or when it is empty. GetItemsAsync awaits the web call and GetItems
 * blocks on it with Result. Both clear the list first and then append every returned row
 * unchanged. GetItemAsync reads only the cached rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class EmpScheduleStubDataStore : IDataStore<EmpScheduleStubEntity>
    {
        #region Members
        /// <summary>
        /// Cache lifetime in minutes, compared with the minutes elapsed since refreshedDateTime.
        /// </summary>
        private static double refreshMinutes = 90.0;
        /// <summary>
        /// Set a day back, so the first load sees about 1440 minutes elapsed, more than 90, and
        /// fetches.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Shared by all instances and refilled in place, so earlier references to it see each
        /// refresh.
        /// </summary>
        static List<EmpScheduleStubEntity> _empScheduleItems;
        #endregion

        #region Construction
        /// <summary>
        /// Every new instance resets the shared list to empty, which makes the next load fetch
        /// because Count is 0.
        /// </summary>
        public EmpScheduleStubDataStore()
        {
            DateTime now = DateTime.Today;
            _empScheduleItems = new List<EmpScheduleStubEntity>();
        }
        #endregion

        #region Methods

        public async Task<bool> AddItemAsync(EmpScheduleStubEntity item)
        {
            _empScheduleItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            _empScheduleItems.Clear();

            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(EmpScheduleStubEntity item)
        {
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            return await Task.FromResult(true);
        }

        public async Task<EmpScheduleStubEntity> GetItemAsync(string id)
        {
            // Null when no cached shift has the given EmpSchID; no fetch happens here.
            return await Task.FromResult(_empScheduleItems.FirstOrDefault(s => s.EmpSchID == id));
        }

        public async Task<IEnumerable<EmpScheduleStubEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || _empScheduleItems == null || _empScheduleItems.Count == 0)
            {
                _empScheduleItems.Clear();
                // The clock is reset before the call. If the response fails, the list stays empty
                // and the Count check fetches again on the next call.
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<EmpScheduleStubEntity>> response = await PipelineAppWebClient.Client.ScheduledEmployeeShifts();

                if (response.Success)
                {
                    List<EmpScheduleStubEntity> schedules = new List<EmpScheduleStubEntity>();
                    //! process data
                    schedules = new List<EmpScheduleStubEntity>(await Task.Run(() =>
                    {
                        //! unpack data
                        return response.Data;
                    }));
                    if (schedules.Count > 0)
                    {
                        // Rows are copied with no filtering or change, in the order the service
                        // returned them.
                        foreach (EmpScheduleStubEntity data in schedules)
                        {
                            _empScheduleItems.Add(data);
                        }
                    }
                };
            }

            return await Task.FromResult(_empScheduleItems);
        }

        public IEnumerable<EmpScheduleStubEntity> GetItems(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || _empScheduleItems == null || _empScheduleItems.Count == 0)
            {
                // Same refresh rule as GetItemsAsync, but the web call below holds the calling
                // thread until its Result is ready.
                _empScheduleItems.Clear();
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<EmpScheduleStubEntity>> response = PipelineAppWebClient.Client.ScheduledEmployeeShifts().Result;

                if (response.Success)
                {
                    List<EmpScheduleStubEntity> schedules = new List<EmpScheduleStubEntity>();
                    //! process data
                    schedules = new List<EmpScheduleStubEntity>(response.Data);

                    if (schedules.Count > 0)
                    {
                        foreach (EmpScheduleStubEntity data in schedules)
                        {
                            _empScheduleItems.Add(data);
                        }
                    }
                };
            }
            return _empScheduleItems;
        }

        /// <summary>
        /// Returns a new empty list for any non-null alternativeID.
        /// </summary>
        public async Task<IEnumerable<EmpScheduleStubEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            alternativeID.Split("|");
            return await Task.FromResult(new List<EmpScheduleStubEntity>());
        }
        #endregion
    }
}
