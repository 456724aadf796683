/*
 * Builds the time-entry list of days grouped by pay period and decides where a tapped day leads.
 * GetItemAsync loads the overdue-notification count, then day sums and pay periods from their data
 * stores, picks a cutoff pay period, and adds one header row per pay period followed by that
 * period's day rows, each built by processSingleItem. OnItemSelected checks the overdue count with
 * the server again and blocks entry while it is above zero. Otherwise it resets a new day before
 * opening the edit page, opens the history view for approved days, and opens the edit page for any
 * other day. IsBusy is shared by these methods and keeps taps from overlapping.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// Master Entry Page
    /// </summary>
    public class PayrollEntryListViewModel : BaseViewModel
    {
        #region Parameters
        /// <summary>
        /// Holds the overdue count from the most recent server check, and is set to 0 when the
        /// check fails or finds none.
        /// </summary>
        private int messagesBlockingEntry;
        /// <summary>
        /// overdue notifications blocking time entry
        /// </summary>
        public int MessagesBlockingEntry
        {
            get => messagesBlockingEntry; set => SetProperty(ref messagesBlockingEntry, value);
        }
        #endregion

        #region List Items
        /// <summary>
        /// List items from the header
        /// </summary>
        public List<TimeSheetPayPeriodSumEntity> PayPeriodSumItems { get; } = new List<TimeSheetPayPeriodSumEntity>();

        /// <summary>
        /// List Items from the Detail
        /// </summary>
        public List<TimeSheetDaySumEntity> DaySumItems { get; } = new List<TimeSheetDaySumEntity>();

        /// <summary>
        /// report list
        /// </summary>
        public ObservableCollection<DoubleLineItem> PayrollDayListItems { get; } = new ObservableCollection<DoubleLineItem>();
        #endregion

        #region Variables
        /// <summary>
        /// last time updated
        /// </summary>
        public DateTime refreshedDateTime = DateTime.Now.AddYears(-1);

        /// <summary>
        /// refresh every minutes
        /// </summary>
        public int refreshMinutes = 20;
        #endregion

        #region Constructor
        /// <summary>
        /// Load Needed data
        /// </summary>
        public PayrollEntryListViewModel()
        {
            Title = "Time Off List";
            ItemTapped = new Command<DoubleLineItem>(OnItemSelected);
            AddCommand = new Command(OnAdd);
        }
        #endregion

        #region Commands
        public Command<DoubleLineItem> ItemTapped { get; }
        public Command AddCommand { get; }
        #endregion

        #region On Methods
        /// <summary>
        /// Edit move on
        /// </summary>
        /// <param name="item"></param>
        private async void OnItemSelected(DoubleLineItem item)
        {
            // Pay-period header rows have an empty ItemID, so tapping a header does nothing.
            if (item == null || IsBusy || item.ItemID.IsNullOrEmptyOrWhitespace()) return;
            IsBusy = true;

            try
            {
                // The count is checked on every tap, not taken from the list load, so
                // notifications that arrived after the page appeared still block entry.
                var timeSheetInfo = await PipelineAppWebClient.Client.OverdueForceMessageCount();
                if (timeSheetInfo.Success && timeSheetInfo.Data > 0)
                {
                    MessagesBlockingEntry = timeSheetInfo.Data;
                    await Shell.Current.DisplayAlert("Urgent Notification(s)", "You have " + MessagesBlockingEntry.ToString() + " overdue notifications that must be cleared before you can enter your time.", "ok");
                }
                else
                {
                    MessagesBlockingEntry = 0;
                    if (item.IsNew)
                    {
                        // A new day has its start/end times, notes and subsistence cleared and
                        // saved before editing. The page opens only if the update returns true.
                        var timeSumItem = await PayrollEntryDaySumDataStore.GetItemAsync(item.ItemID);
                        timeSumItem.TsEmpStartEndT = new List<EmpTimeStartEndTEntity>();
                        timeSumItem.TsEmpNotes = string.Empty;
                        timeSumItem.TsSubsistance = 0;
                        var updated = await PayrollEntryDaySumDataStore.UpdateItemAsync(timeSumItem);

                        if (updated)
                        {
                            await Navigation.NavigateToAsync<PayrollEntryAddEditViewModel>(item.ItemID.ToString());
                        }
                    }
                    else
                    {
                        // Routing depends on the exact "Approved" text that processSingleItem
                        // sets, so changing that label changes where approved days open.
                        if (item.LeftBottomText == "Approved")
                            await Navigation.NavigateToAsync<PayrollHistoryViewViewModel>(item.ItemID.ToString());
                        else
                            await Navigation.NavigateToAsync<PayrollEntryAddEditViewModel>(item.ItemID);
                    }


                }
            }
            catch (Exception ex)
            {

                // Errors are only written to the console. The finally block still clears IsBusy so
                // later taps work.
                Console.WriteLine("Error: " + ex.Message);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// On Add
        /// </summary>
        private async void OnAdd()
        {

        }

        /// <summary>
        /// On Appearing
        /// </summary>
        /// <returns></returns>
        public async Task OnAppearing()
        {
            IsBusy = true;
            try
            {
                await GetItemAsync();
                // GetItemAsync clears IsBusy in its own finally, so it is set again while the
                // remaining stores load.
                IsBusy = true;
                // These loads run after GetItemAsync has finished, so the list is filled before
                // they start.
                await EquipmentDataStore.GetItemsAsync(false);
                await EquipStubDataStore.GetItemsAsync(false);
                await JobLookUpDataStore.GetItemsAsync(false);
            }
            finally { IsBusy = false; }
        }
        #endregion

        /// <summary>
        /// get item for this page
        /// </summary>
        public async Task GetItemAsync()
        {

            IsBusy = true;
            try
            {
                // Same server check as a tap, but here it only updates the count and shows no
                // alert.
                var timeSheetInfo = await PipelineAppWebClient.Client.OverdueForceMessageCount();
                if (timeSheetInfo.Success && timeSheetInfo.Data > 0)
                {
                    MessagesBlockingEntry = timeSheetInfo.Data;
                }
                else
                {
                    MessagesBlockingEntry = 0;
                }

                // All three collections are cleared so that each appearance rebuilds the list
                // without duplicate rows.
                PayPeriodSumItems.Clear();
                DaySumItems.Clear();
                PayrollDayListItems.Clear();

                var allDays = await PayrollEntryDaySumDataStore.GetItemsAsync(false);
                var tmpDaySums = allDays.OrderByDescending(x => x.TsWorkDate).ToList();
                var allPayPeriods = await PayrollEntryDataStore.GetItemsAsync(false);
                var allPayPeriodsLt = allPayPeriods.OrderByDescending(x=>x.PayPeriod).ToList();

                // Index 1 is the second-newest pay period. If its end date plus 5 days is before
                // today, only the newest period is shown. Otherwise the previous period is kept
                // too. Example: it ends on the 10th, so it is still listed on the 15th and dropped
                // on the 16th. With fewer than two pay periods this indexing throws, and the catch
                // below shows the error.
                var oldestPP = allPayPeriodsLt[1].PPEndDate.AddDays(5).Date < DateTime.Now.Date ? allPayPeriodsLt[0] : allPayPeriodsLt[1];

                foreach (var item in allPayPeriodsLt)
                {
                    PayPeriodSumItems.Add(item);
                }

                // Keeps days in or after the cutoff period, newest work date first, so all days of
                // one period sit next to each other.
                foreach (var item in tmpDaySums.Where(x => x.PayPeriod >= oldestPP.PayPeriod).ToList().OrderByDescending(x => x.TsWorkDate).ToList())
                {
                    // A header row is added before the first day and whenever the pay period
                    // differs from that of the previously added day.
                    if (DaySumItems.Count == 0 || DaySumItems[^1].PayPeriod != item.PayPeriod)
                    {
                        var dblItem = new DoubleLineItem();
                        dblItem.ParentID = item.PayPeriod.ToString();
                        // An empty ItemID marks the row as a header for OnItemSelected.
                        dblItem.ItemID = string.Empty;
                        // Sums over all loaded days of this period. Example: days of 8, 8 and 4.5
                        // hours give "Hours: 20.50".
                        var sumOfHours = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsHoursEnt);
                        var sumOfRegHours = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsRegHours);
                        var sumOfOTHours = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsOTHours);
                        dblItem.LeftTopText = item.PayPeriod.ToString() ?? "";
                        dblItem.RightTopText = @"Hours: " + sumOfHours.ToString(@"0.00");
                        dblItem.Icon = "\uE916";
                        dblItem.IconFontFamily = @"MaterialIconsOutline";
                        dblItem.IconColor = Colors.Grey;
                        dblItem.HasLeftIcon = true;
                        dblItem.HasRightIcon = false;
                        dblItem.TopBar = true;
                        dblItem.BottomBar = true;
                        dblItem.SpecialBool = false;
                        // The header takes IsNew from the newest day in its period.
                        dblItem.IsNew = item.IsNew;
                        PayrollDayListItems.Add(dblItem);
                    }

                    DaySumItems.Add(item);

                    // Each day row follows its period's header because the header is added first
                    // in the same pass.
                    PayrollDayListItems.Add(await processSingleItem(item));
                }


            }
            catch (Exception ex)
            {
                // An error stops the build, so the list keeps only the rows added before the
                // failure.
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary> process the item we return </summary>
        private async Task<DoubleLineItem> processSingleItem(TimeSheetDaySumEntity dayItem)
        {
            DoubleLineItem retItem = new DoubleLineItem();

            // HEmpTID becomes the key that OnItemSelected passes to the data store and to
            // navigation.
            retItem.ItemID = dayItem.HEmpTID;
            retItem.Date1 = dayItem.TsWorkDate;
            retItem.IsNew = dayItem.IsNew;

            retItem.IconFontFamily = @"MaterialIconsOutline";
            retItem.IconRightFontFamily = @"MaterialIconsOutline";
            retItem.LeftTopText = retItem.Date1.ToString(@"ddd MMM d, yyyy") ?? "";
            // The first matching branch wins, so approval outranks any issue flag. Example:
            // TsApproved 1 with TsIssue 1 shows "Approved".
            if (dayItem.TsApproved > 0)
            {
                retItem.LeftBottomText = @"Approved";
                retItem.Icon = "\uE834";
                retItem.IconColor = Colors.Green;
            }
            else if (dayItem.TsIssue > 0 && dayItem.TsReadyForApproval == 0)
            {
                // An issue not yet resubmitted (TsReadyForApproval 0) shows the manager's notes
                // after the prefix.
                retItem.LeftBottomText = @"Issue - " + dayItem.TsManagerNotes.Trim();
                retItem.Icon = "\uE002";
                retItem.IconColor = Colors.Red;
            }
            else if (dayItem.TsIssue > 0 && dayItem.TsReadyForApproval > 0)
            {
                // An issue that has been resubmitted gets its own label, separate from a plain
                // ready day.
                retItem.LeftBottomText = @"Had Issue - Resubmitted For Approval";
                retItem.Icon = "\uEF64";
                retItem.IconColor = Colors.Orange;
            }
            else if (dayItem.TsReadyForApproval > 0)
            {
                retItem.LeftBottomText = @"Ready - Waiting Approval";
                retItem.Icon = "\uEF64";
                retItem.IconColor = Colors.Green;
            }
            else if (dayItem.TsHoursEnt > 0d)
            {
                // Hours entered without approval, issue or ready flags count as unfinished.
                retItem.LeftBottomText = @"Unfinished";
                retItem.Icon = "\uE5D3";
                retItem.IconColor = Colors.Grey;
            }
            else if (dayItem.TsHoursEnt == 0d)
            {
                retItem.LeftBottomText = "";
                retItem.Icon = "\uE835";
                retItem.IconColor = Colors.Grey;
            }
            else
            {
                // Reached only when TsHoursEnt is neither above nor equal to zero, for example
                // negative or NaN, and is shown the same as zero hours.
                retItem.LeftBottomText = "";
                retItem.Icon = "\uE835";
                retItem.IconColor = Colors.Grey;
            }

            // Anything not above zero, including negative values, is shown as "Hours: 0.00".
            // Example: 7.5 shows "Hours: 7.50".
            if (dayItem.TsHoursEnt > 0)
            {
                retItem.RightTopText = @"Hours: " + dayItem.TsHoursEnt.ToString(@"0.00");
            }
            else
            {
                retItem.RightTopText = @"Hours: 0.00";
            }

            // The right icon marks days with a subsistence value above zero.
            if (dayItem.TsSubsistance > 0)
            {
                retItem.HasRightIcon = true;
            }
            else
            {
                retItem.HasRightIcon = false;
            }

            retItem.HasLeftIcon = true;
            retItem.RightBottomText = string.Empty;


            // The row is built synchronously and then wrapped in a completed Task.
            return await Task.FromResult(retItem);
        }
    }
}
