/*
 * Builds the payroll history screen as one flat bindable list. Each load pulls day sums and
 * pay-period sums from two data stores and chooses a cutoff pay period. Only days from periods
 * before that cutoff are shown, newest first, and a grey header row with Reg/OT totals opens each
 * period's run of days. Day rows carry HEmpTID as ItemID, and tapping one navigates to
 * PayrollHistoryViewViewModel with that id.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using TimesheetEntry = NORREVO.Entities.MobileTimesheetEntity;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    public class PayrollHistoryListViewModel : BaseViewModel
    {
        public List<TimeSheetPayPeriodSumEntity> PayPeriodSumItems { get; } = new List<TimeSheetPayPeriodSumEntity>();
        public List<TimeSheetDaySumEntity> DaySumItems { get; } = new List<TimeSheetDaySumEntity>();
        public ObservableCollection<DoubleLineItem> PayrollDayListItems { get; } = new ObservableCollection<DoubleLineItem>();

        /// <summary>
        /// Starts one year before the moment the view model is constructed.
        /// </summary>
        public DateTime refreshedDateTime = DateTime.Now.AddYears(-1);
        public int refreshMinutes = 20;
        
        public PayrollHistoryListViewModel()
        {
            Title = "Payroll History";
            ItemTapped = new Command<DoubleLineItem>(OnItemSelected);
            AddCommand = new Command(OnAdd);
        }

        public Command<DoubleLineItem> ItemTapped { get;  }

        public Command AddCommand { get; }

        /// <summary>
        /// Header rows have an empty ItemID, and day rows with no positive hour total never get
        /// RightTopText set, so taps on either return here without navigating.
        /// </summary>
        async void OnItemSelected(DoubleLineItem item)
        {
            if (item == null || item.ItemID.IsNullOrEmptyOrWhitespace() || item.RightTopText.IsNullOrEmptyOrWhitespace())
                return;

            await Navigation.NavigateToAsync<PayrollHistoryViewViewModel>(item.ItemID.ToString());
        }

        async void OnAdd()
        {

        }

        /// <summary>
        /// Reloads the whole list each time the page appears.
        /// </summary>
        public async void OnAppearing()
        {
            await GetItemAsync();
        }



        public async Task GetItemAsync()
        {
            // IsBusy is cleared in the finally block, so a failed load still releases the busy
            // state.
            IsBusy = true;

            try
            {
                // All three collections are cleared first so repeated loads don't duplicate rows.
                PayPeriodSumItems.Clear();
                DaySumItems.Clear();
                PayrollDayListItems.Clear();

                var tmpDaySums = (await PayrollEntryDaySumDataStore.GetItemsAsync()).OrderByDescending(x => x.TsWorkDate).ToList();

                List<TimeSheetPayPeriodSumEntity> tmpPayPeriods = (await PayrollEntryDataStore.GetItemsAsync()).OrderByDescending(x => x.PayPeriod).ToList();

                // Pay periods are sorted newest first, so [0] is the current period and [1] the
                // one before. The cutoff moves to [0] only once five days have passed since [1]
                // ended. If [1] ended on day D, then on D+6 the cutoff is [0] and [1]'s days show;
                // on D+3 the cutoff is [1], so neither period shows. With no pay periods at all,
                // [1] throws and the catch leaves the list empty.
                var oldestPP = tmpPayPeriods.Count == 1
                    ? tmpPayPeriods[0]
                    : tmpPayPeriods[1].PPEndDate.AddDays(5).Date < DateTime.Now.Date
                        ? tmpPayPeriods[0]
                        : tmpPayPeriods[1];


                foreach (TimeSheetPayPeriodSumEntity _payPeriodSum in tmpPayPeriods)
                {
                    PayPeriodSumItems.Add(_payPeriodSum);
                }

                // Days are ordered newest first, and only those with PayPeriod strictly below the
                // cutoff are kept.
                foreach (var item in tmpDaySums.Where(x => x.PayPeriod < oldestPP.PayPeriod).ToList().OrderByDescending(x => x.TsWorkDate).ToList())
                {

                    // A header is emitted whenever a day's period differs from the previously
                    // added day's, so headers follow changes in period as the dates run.
                    if (DaySumItems.Count == 0 || DaySumItems[DaySumItems.Count - 1].PayPeriod != item.PayPeriod)
                    {
                        DoubleLineItem tmpPP = new DoubleLineItem();
                        tmpPP.ParentID = item.PayPeriod.ToString();
                        tmpPP.ItemID = string.Empty;
                        double tmpHours = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsHoursEnt);
                        double tmpOT = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsOTHours);
                        // Totals come from every day sum of that period; the period filter makes
                        // these the same days that are listed.
                        double tmpRegHours = tmpDaySums.Where(x => x.PayPeriod == item.PayPeriod).ToList().Sum(x => x.TsRegHours);

                        tmpPP.LeftTopText = item.PayPeriod.ToString() ?? "";
                        tmpPP.RightTopText = "Reg: " + tmpRegHours.ToString("n2") + " / OT: " + tmpOT.ToString("n2");
                        tmpPP.Icon = "\ue916";
                        tmpPP.IconFontFamily = "MaterialIcons";
                        tmpPP.IconColor = Colors.Grey;
                        tmpPP.HasLeftIcon = true;
                        tmpPP.HasRightIcon = false;
                        tmpPP.TopBar = true;
                        tmpPP.BottomBar = true;
                        tmpPP.SpecialBool = false;
                        PayrollDayListItems.Add(tmpPP);
                    }

                    DaySumItems.Add(item);

                    // The day row follows its header in the list, so the order of Add calls is the
                    // on-screen order.
                    var workItem = await processSingleItem(item);
                    PayrollDayListItems.Add(workItem);

                }
                    
    
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Maps one day sum to a row: date on the left, hours on the right, and icons for
        /// subsistence and approval.
        /// </summary>
        private async Task<DoubleLineItem> processSingleItem(TimeSheetDaySumEntity dayItem)
        {

            DoubleLineItem tmpDoubleLineItem = new DoubleLineItem();
            tmpDoubleLineItem.ItemID = dayItem.HEmpTID;
            tmpDoubleLineItem.Date1 = dayItem.TsWorkDate;
            tmpDoubleLineItem.IconFontFamily = "MaterialIconsOutline";
            tmpDoubleLineItem.IconRightFontFamily = "MaterialIconsOutline";

            // The format yields abbreviated weekday and month, the day number, then a four-digit
            // year.
            tmpDoubleLineItem.LeftTopText = tmpDoubleLineItem.Date1.ToString("ddd MMM d, yyyy") ?? "";

            // Branches follow the signs of the two hour values. Reg 8 and OT 0 gives "Reg: 8.00 /
            // OT: ---". Reg -2 and OT 3 sums to 1 and gives "Reg: --- / OT: 3.00". When the sum is
            // zero or less, RightTopText stays unset.
            if (dayItem.TsOTHours + dayItem.TsRegHours > 0)
            {
                if (dayItem.TsRegHours > 0 && dayItem.TsOTHours <= 0)
                {
                    tmpDoubleLineItem.RightTopText = "Reg: "
                        + dayItem.TsRegHours.ToString("n2")
                        + " / OT: ---";
                }
                else if (dayItem.TsRegHours <= 0 && dayItem.TsOTHours > 0)
                {
                    tmpDoubleLineItem.RightTopText = "Reg: --- / OT: "
                        + dayItem.TsOTHours.ToString("n2");
                }
                else if (dayItem.TsRegHours > 0 && dayItem.TsOTHours > 0)
                {
                    tmpDoubleLineItem.RightTopText = "Reg: "
                        + dayItem.TsRegHours.ToString("n2")
                        + " / OT: "
                        + dayItem.TsOTHours.ToString("n2");
                }
                else if (dayItem.TsHoursEnt > 0)
                {
                    tmpDoubleLineItem.RightTopText = "Hours: " + dayItem.TsHoursEnt.ToString("n2");
                }
                else
                {
                    tmpDoubleLineItem.RightTopText = "";
                }
            }


            // The right icon appears only when the day has a positive subsistence amount.
            if(dayItem.TsSubsistance > 0)
            {
                tmpDoubleLineItem.HasRightIcon = true;
            }
            else
                tmpDoubleLineItem.HasRightIcon = false;

            // The green icon needs both entered hours and a positive approval value; every other
            // day gets the grey icon.
            if (dayItem.TsHoursEnt > 0 && dayItem.TsApproved > 0)
            {
                tmpDoubleLineItem.Icon = "\uf041";
                tmpDoubleLineItem.IconFontFamily = "MaterialIcons";
                tmpDoubleLineItem.IconColor = Colors.Green;
                tmpDoubleLineItem.HasLeftIcon = true;
            }
            else
            {
                tmpDoubleLineItem.Icon = "\uf108";
                tmpDoubleLineItem.IconFontFamily = "MaterialIcons";
                tmpDoubleLineItem.IconColor = Colors.Grey;
                tmpDoubleLineItem.HasLeftIcon = true;
            }

            tmpDoubleLineItem.SpecialBool = tmpDoubleLineItem.NoBottomRightText;
            tmpDoubleLineItem.TopBar = false;
            tmpDoubleLineItem.BottomBar = false;
            tmpDoubleLineItem.RightBottomText = string.Empty;

            // The row is built synchronously and only wrapped in a completed task.
            return await Task.FromResult(tmpDoubleLineItem);
        }
    }

}
