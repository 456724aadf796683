/*
 * Caches the active statutory holidays returned by PipelineAppWebClient.Client.StatHolidayList in
 * a static list shared by every instance. The list is refilled when it is older than a day, when a
 * caller forces it, or when it holds no rows. GetItemsAsync awaits the web call and GetItems
 * blocks on it with Result. Both clear the list and then keep only rows whose Active is 1.
 * GetItemAsync looks only at the cached rows, so callers load the list first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class EmpScheduleHolidaysDataStore : IDataStore<EmpScheduleHolidaysEntity>
    {
        #region Members
        /// <summary>
        /// 1440 minutes, so cached holidays are reused for up to one day.
        /// </summary>
        private static double refreshMinutes = 1440.0;
        /// <summary>
        /// Starts two days back, giving about 2880 elapsed minutes on the first call, which is over
        /// the 1440 limit, so that call fetches.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-2);
        /// <summary>
        /// Static list shared by all instances and refilled in place, so a list a caller received
        /// earlier shows the new contents after a refresh.
        /// </summary>
        static List<EmpScheduleHolidaysEntity> _empStatItems;

        #endregion

        #region Construction
        /// <summary>
        /// Constructing any instance empties the shared cache, so the next load fetches again.
        /// </summary>
        public EmpScheduleHolidaysDataStore()
        {
            DateTime now = DateTime.Today;
            _empStatItems = new List<EmpScheduleHolidaysEntity>();
        }
        #endregion

        #region Methods

        public async Task<bool> AddItemAsync(EmpScheduleHolidaysEntity item)
        {
            _empStatItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            _empStatItems.Clear();

            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(EmpScheduleHolidaysEntity item)
        {
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            return await Task.FromResult(true);
        }

        public async Task<EmpScheduleHolidaysEntity> GetItemAsync(string id)
        {
            // Returns null when no cached row has the given SchHolID; no fetch is made.
            return await Task.FromResult(_empStatItems.FirstOrDefault(s => s.SchHolID == id));
        }

        public async Task<IEnumerable<EmpScheduleHolidaysEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || _empStatItems == null || _empStatItems.Count == 0)
            {
                _empStatItems.Clear();
                // Stamped before the call, so a failed response still resets the one-day clock,
                // and the empty list then forces a fetch on the next call.
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<EmpScheduleHolidaysEntity>> response = await PipelineAppWebClient.Client.StatHolidayList();

                if (response.Success)
                {
                    List<EmpScheduleHolidaysEntity> holidays = new List<EmpScheduleHolidaysEntity>();
                    //! process data
                    holidays = new List<EmpScheduleHolidaysEntity>(await Task.Run(() =>
                    {
                        //! unpack data
                        return response.Data;
                    }));
                    if (holidays.Count > 0)
                    {
                        //! take only active holidays
                        foreach (EmpScheduleHolidaysEntity data in holidays.Where(x => x.Active == 1).ToList())
                        {
                            _empStatItems.Add(data);
                        }
                    }
                };
            }

            return await Task.FromResult(_empStatItems);
        }

        public IEnumerable<EmpScheduleHolidaysEntity> GetItems(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || _empStatItems == null || _empStatItems.Count == 0)
            {
                // Same rule as GetItemsAsync, except that the web call below blocks the calling
                // thread until it finishes.
                _empStatItems.Clear();
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<EmpScheduleHolidaysEntity>> response = PipelineAppWebClient.Client.StatHolidayList().Result;

                if (response.Success)
                {
                    List<EmpScheduleHolidaysEntity> holidays = new List<EmpScheduleHolidaysEntity>();
                    //! process data
                    holidays = new List<EmpScheduleHolidaysEntity>(response.Data);

                    if (holidays.Count > 0)
                    {
                        //! take only active holidays
                        foreach (EmpScheduleHolidaysEntity data in holidays.Where(x => x.Active == 1).ToList())
                        {
                            _empStatItems.Add(data);
                        }
                    }
                };
            }
            return _empStatItems;
        }

        /// <summary>
        /// Returns a new empty list for any non-null alternativeID.
        /// </summary>
        public async Task<IEnumerable<EmpScheduleHolidaysEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            alternativeID.Split("|");
            return await Task.FromResult(new List<EmpScheduleHolidaysEntity>());
        }
        #endregion
    }
}
