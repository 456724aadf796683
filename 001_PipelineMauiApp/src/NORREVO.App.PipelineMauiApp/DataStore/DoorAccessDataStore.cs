/*
 * Caches the door access capability list from PipelineAppWebClient.Client.DoorAccessList in a
 * static list that every instance shares. The list is fetched again when the cache is older than
 * refreshMinutes, when a caller forces it, or when the list is empty. GetItemsAsync awaits the web
 * call and GetItems blocks on it; otherwise both follow the same refresh path. Both pass fetched
 * rows through processDoors, which sets each row's icon glyphs before the result replaces the
 * cache. GetItemAsync only searches what is already cached, so it finds nothing until a refresh
 * has filled the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.Entities;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;

namespace NORREVO.App.PipelineMauiApp.DataStore
{
    public class DoorAccessDataStore : IDataStore<DoorAccessCapabilitiesEntity>
    {
        #region Members
        /// <summary>
        /// Cache lifetime in minutes, compared with the minutes elapsed since refreshedDateTime.
        /// </summary>
        private static double refreshMinutes = 90.0;
        /// <summary>
        /// Starts a day in the past, so the first load sees about 1440 elapsed minutes, which is
        /// above the 90-minute limit, and it fetches.
        /// </summary>
        private static DateTime refreshedDateTime = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Static, so every instance reads and replaces the same cached list.
        /// </summary>
        static List<DoorAccessCapabilitiesEntity> doorItems;
        #endregion

        #region Construction
        /// <summary>
        /// Each construction swaps in an empty shared list, which drops the cache for all
        /// instances; the next GetItems or GetItemsAsync call then fetches because Count is 0.
        /// </summary>
        public DoorAccessDataStore()
        {
            DateTime now = DateTime.Today;
            doorItems = new List<DoorAccessCapabilitiesEntity>();
        }
        #endregion

        #region Methods

        public async Task<bool> AddItemAsync(DoorAccessCapabilitiesEntity item)
        {
            doorItems.Add(item);

            return await Task.FromResult(true);
        }

        public async Task<bool> ClearAllItemsAsync(bool f)
        {
            doorItems.Clear();

            return await Task.FromResult(true);
        }

        public async Task<bool> UpdateItemAsync(DoorAccessCapabilitiesEntity item)
        {
            return await Task.FromResult(true);
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            return await Task.FromResult(true);
        }

        public async Task<DoorAccessCapabilitiesEntity> GetItemAsync(string id)
        {
            // Searches only the cached rows and returns null when no CapabilityID matches; it
            // never triggers a fetch.
            return await Task.FromResult(doorItems.FirstOrDefault(s => s.CapabilityID == id));
        }

        public async Task<IEnumerable<DoorAccessCapabilitiesEntity>> GetItemsAsync(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || doorItems == null || doorItems.Count == 0)
            {
                doorItems.Clear();
                // The time is stamped before the call, so a failed response still resets the
                // 90-minute clock. The cache is left empty in that case, and the Count check makes
                // the next call fetch again anyway.
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<DoorAccessCapabilitiesEntity>> response = await PipelineAppWebClient.Client.DoorAccessList();

                if (response.Success)
                {
                    List<DoorAccessCapabilitiesEntity> doors = new List<DoorAccessCapabilitiesEntity>();

                    //! process data
                    doors = new List<DoorAccessCapabilitiesEntity>(await Task.Run(() =>
                    {
                        //! unpack data
                        return response.Data;
                    }));

                    if (doors.Count > 0)
                    {
                        // The cache is replaced by a new list rather than refilled, so a list a
                        // caller received earlier stays cleared while later calls return the new
                        // one.
                        doorItems = new List<DoorAccessCapabilitiesEntity>(await processDoors(doors));
                    };
                }
            }

            return await Task.FromResult(doorItems);
        }

        public IEnumerable<DoorAccessCapabilitiesEntity> GetItems(bool forceRefresh = false)
        {
            //! get new data if refresh is needed
            if ((DateTime.Now - refreshedDateTime).TotalMinutes > refreshMinutes || forceRefresh == true || doorItems == null || doorItems.Count == 0)
            {
                // Same refresh rule as GetItemsAsync, but below the web call is waited on with
                // Result, which blocks the calling thread until the response arrives.
                doorItems.Clear();
                refreshedDateTime = DateTime.Now;

                //! await new data
                ServiceResponse<List<DoorAccessCapabilitiesEntity>> response = PipelineAppWebClient.Client.DoorAccessList().Result;

                if (response.Success)
                {
                    List<DoorAccessCapabilitiesEntity> doors = new List<DoorAccessCapabilitiesEntity>();
                    //! process data
                    doors = new List<DoorAccessCapabilitiesEntity>(response.Data);

                    if (doors.Count > 0)
                    {
                        doorItems = new List<DoorAccessCapabilitiesEntity>(processDoors(doors).Result);
                    };
                }
            }

            return doorItems;
        }

        /// <summary>
        /// Sets the icons on each entity in place and returns the entities in input order. ToUpper
        /// makes the GATE test ignore case, so a description such as "Side gate" gets the first
        /// glyph and any other description gets the second.
        /// </summary>
        async Task<IEnumerable<DoorAccessCapabilitiesEntity>> processDoors(List<DoorAccessCapabilitiesEntity> dacList)
        {
            List<DoorAccessCapabilitiesEntity> list = new List<DoorAccessCapabilitiesEntity>();

            foreach (DoorAccessCapabilitiesEntity c in dacList)
            {
                c.Icon = c.DoorDescription.ToUpper().Contains("GATE") ? "\uF1F6" : "\uEFFC";
                // Rows without remote access get an empty IconRemote string rather than null.
                c.IconRemote = c.AllowRemoteAccess ? "\uE80B" : "";
                list.Add(c);
            }

            return (await Task.FromResult(list));
        }

        /// <summary>
        /// Returns a new empty list for any non-null alternativeID.
        /// </summary>
        public async Task<IEnumerable<DoorAccessCapabilitiesEntity>> GetItemListAlternativeIDAsync(string alternativeID)
        {
            alternativeID.Split("|");
            return await Task.FromResult(new List<DoorAccessCapabilitiesEntity>());
        }
        #endregion
    }
}
