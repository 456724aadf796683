using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// Picks a job for an existing payroll entry
    /// </summary>
    public class PayrollEntryJobSelectionViewModel : BaseViewModel, IQueryAttributable
    {
        #region Parameters
        /// <summary>
        /// Shell Naviagtion Route
        /// </summary>
        public const string ViewName = "PayrollEntryJobSelectionPage";
        /// <summary>
        /// Parameter p/ID/t/ID
        /// </summary>
        public string SEmpTID
        {
            // Key of the payroll entry item to update. ApplyQueryAttributes sets it from the "id"
            // query parameter.
            get => sEmpTID; set => SetProperty(ref sEmpTID, value);
        }
        private string sEmpTID = string.Empty;
        #endregion

        #region List Items
        /// <summary>
        /// List items from the header
        /// </summary>
        public List<PipeLineEmpTimeJobLookUpEntity> JobList { get; set; } = new List<PipeLineEmpTimeJobLookUpEntity>();

        /// <summary>
        /// Job List
        /// </summary>
        public ObservableCollection<TripleLineItem> JobTripleList { get; } = new();

        #endregion

        #region Constructor
        /// <summary>
        /// Load Needed data
        /// </summary>
        public PayrollEntryJobSelectionViewModel()
        {
            Title = "Job Selection";
            // The tap passes the lookup entity itself, so OnItemSelected can copy its job fields
            // without a second lookup.
            ItemTapped = new Command<PipeLineEmpTimeJobLookUpEntity>(OnItemSelected);
            AddJobText = new Command(OnAddJobText);
        }
        #endregion

        #region Commands
        public Command<PipeLineEmpTimeJobLookUpEntity> ItemTapped { get; }
        public ICommand AddJobText { get; }
        #endregion

        #region On Methods
        /// <summary>
        /// Edit move on
        /// </summary>
        /// <param name="item"></param>
        private async void OnItemSelected(PipeLineEmpTimeJobLookUpEntity item)
        {
            // Copies job id, number and raw description onto the stored entry. The page goes back
            // only when the update reports success; otherwise it stays open.
            var timeSumItem = await PayrollEntryItemsDataStore.GetItemAsync(SEmpTID);
            timeSumItem.JobID = item.JobId;
            timeSumItem.JobNo = item.JobNumber;
            timeSumItem.JobDesc = item.JobDescriptionRaw;
            var updated = await PayrollEntryItemsDataStore.UpdateItemAsync(timeSumItem);
            if(updated)
            {
                await Navigation.GoBackAsync();
            }
        }

        /// <summary>
        /// on add job text - loads the entry and returns to the previous page
        /// </summary>
        public async void OnAddJobText()
        {
            var timeSumItem = await PayrollEntryItemsDataStore.GetItemAsync(SEmpTID);
            await Navigation.GoBackAsync();
        }
        #endregion

        /// <summary>
        /// on appearing - what we do when the page shows
        /// </summary>
        public async void OnAppearing()
        {

        }

        /// <summary>
        /// get jobs
        /// </summary>
        /// <returns></returns>
        private async Task<bool> GetJobs()
        {
            // The cast needs the store to return a List instance; any other IEnumerable throws
            // InvalidCastException. Rows are appended to JobTripleList, which is not cleared here.
            JobList = (List<PipeLineEmpTimeJobLookUpEntity>)await JobLookUpDataStore.GetItemsAsync(false);
            foreach (var job in JobList)
            {
                JobTripleList.Add(await processJobSingleItem(job));
            }

            return await Task.FromResult(true);
        }

        /// <summary> Load Query Items </summary>
        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // The indexer throws KeyNotFoundException when "id" is absent. The value is
            // URL-decoded before use.
            var id = HttpUtility.UrlDecode(query["id"] as string);
            SEmpTID = id;
        }

        /// <summary> process the item we return </summary>
        public async Task<TripleLineItem> processJobSingleItem(PipeLineEmpTimeJobLookUpEntity jobItem)
        {
            TripleLineItem retItem = new TripleLineItem();

            // Both ParentID and ItemID carry the job id.
            retItem.ParentID = jobItem.JobId;
            retItem.ItemID = jobItem.JobId;


            retItem.IconFontFamily = @"MaterialIconsOutline";
            retItem.IconRightFontFamily = @"MaterialIconsOutline";
            retItem.LeftTopText = jobItem.JobNumber ?? "";
            retItem.LeftBottomText = jobItem.JobDescriptionRaw ?? "";
            retItem.HasRightIcon = false;
            retItem.HasLeftIcon = false;
            // Matching ignores case, so "explorer" and "EXPLORER" both get the fixed internal
            // label, and every other type is shown as stored. A null JobType throws on ToUpper.
            retItem.RightTopText = jobItem.JobType.ToUpper() == "EXPLORER" ? "NORREVO Internal" : jobItem.JobType;
            retItem.RightBottomText = string.Empty;


            return await Task.FromResult(retItem);
        }
    }
}
