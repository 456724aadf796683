/*
 * Shows pipe mill production totals for one date range, named by the current Shell tab title such
 * as Today, Yesterday, This Week or Last Week. The constructor captures that title. LoadDataAsync,
 * called from OnAppearing or with forceRefresh, decides whether the loaded data is stale, picks
 * the date window for the title, filters the store's items into millItems and rebuilds the summary
 * texts. refreshedDateTime and refreshMinutes carry the staleness state between calls.
 */
#nullable disable
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NORREVO.Entities;
using Microsoft.Maui.Controls;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
  public class PipeProductionViewModel : BaseViewModel
  {
    public string ViewName = "PipeProductionPage";
    private string rolledTimeText;
    private string coilCountText;
    private string pileCountText;
    private string lengthSummaryText;
    private string weightSummaryText;
    public ObservableCollection<PipeMillProductionEntity> millItems { get; } = new ObservableCollection<PipeMillProductionEntity>();

    public string _dateSpan { get; set; }

    /// <summary>
    /// Starts a year in the past, so the first load is always treated as stale.
    /// </summary>
    public DateTime refreshedDateTime = DateTime.Now.AddYears(-1);

    public int refreshMinutes = 20;

    public string RolledTimeText
    {
      get => this.rolledTimeText;
      set => this.SetProperty<string>(ref this.rolledTimeText, value, nameof (RolledTimeText));
    }

    public string CoilCountText
    {
      get => this.coilCountText;
      set => this.SetProperty<string>(ref this.coilCountText, value, nameof (CoilCountText));
    }

    public string PileCountText
    {
      get => this.pileCountText;
      set => this.SetProperty<string>(ref this.pileCountText, value, nameof (PileCountText));
    }

    public string LengthSummaryText
    {
      get => this.lengthSummaryText;
      set => this.SetProperty<string>(ref this.lengthSummaryText, value, nameof (LengthSummaryText));
    }

    public string WeightSummaryText
    {
      get => this.weightSummaryText;
      set => this.SetProperty<string>(ref this.weightSummaryText, value, nameof (WeightSummaryText));
    }

    private bool _isRefreshing = false;

    public bool IsRefreshing
    {
      get => this._isRefreshing;
      set => this.SetProperty<bool>(ref this._isRefreshing, value, nameof (IsRefreshing));
    }

    public PipeProductionViewModel()
    {
      this._dateSpan = Shell.Current.CurrentItem.CurrentItem.Title;
      this.Title = this._dateSpan + " Production";
    }

    public Command<PipeMillProductionEntity> ItemTapped { get; }

    public async void OnAppearing() => await this.LoadDataAsync();

    public async Task LoadDataAsync(bool forceRefresh = false)
    {
      if (this.IsBusy)
        return;
      this.IsRefreshing = true;
      this.IsBusy = true;
      try
      {
        double minutesSinceRefresh = (DateTime.Now - this.refreshedDateTime).TotalMinutes;
        // For Yesterday and Last Week the interval is zero once the calendar day has changed since
        // the last refresh, else 1440 minutes; other spans reload after 20 minutes.
        if (this._dateSpan == "Yesterday")
          this.refreshMinutes = this.refreshedDateTime.Date != DateTime.Now.Date ? 0 : 1440;
        else if (this._dateSpan == "Last Week")
          this.refreshMinutes = this.refreshedDateTime.Date != DateTime.Now.Date ? 0 : 1440;
        else
          this.refreshMinutes = 20;
        if (forceRefresh || minutesSinceRefresh > this.refreshMinutes || this.millItems == null || this.millItems.Count == 0)
        {
          this.millItems.Clear();
          DateTime end = DateTime.Now.AddDays(1.0).Date;
          DateTime start = DateTime.Now.AddDays(0.0).Date;
          if (this._dateSpan == "Today")
          {
            end = DateTime.Now.AddDays(1.0).Date;
            start = DateTime.Now.AddDays(0.0).Date;
          }
          else if (this._dateSpan == "Yesterday")
          {
            end = DateTime.Now.AddDays(-1.0).Date;
            start = DateTime.Now.AddDays(-1.0).Date;
          }
          else if (this._dateSpan == "This Week")
          {
            end = DateTime.Now.AddDays(1.0).Date;
            int monday = 1;
            // DayOfWeek counts Sunday as 0, so on Wednesday (3) this gives -2, which is Monday. On
            // Sunday it gives 1, which is pushed back to -6, the Monday before.
            int daysToMonday = monday - (int) DateTime.Now.DayOfWeek;
            if (daysToMonday > 0)
              daysToMonday -= 7;
            start = DateTime.Now.AddDays(daysToMonday);
          }
          else if (this._dateSpan == "Last Week")
          {
            // On Wednesday daysToSunday is -3 and daysToMonday is -2, then -9, so the range runs
            // from nine days back to three days back. On Sunday the values are -7 and -13.
            int sunday = 0;
            int daysToSunday = sunday - (int) DateTime.Now.DayOfWeek;
            if (daysToSunday >= 0)
              daysToSunday -= 7;
            int monday = 1;
            int daysToMonday = monday - (int) DateTime.Now.AddDays(-7.0).DayOfWeek;
            if (daysToMonday > 0)
              daysToMonday -= 7;
            end = DateTime.Now.AddDays(daysToSunday);
            daysToMonday -= 7;
            start = DateTime.Now.AddDays(daysToMonday).Date;
          }
          else
          {
            end = DateTime.Now.AddDays(1.0).Date;
            start = DateTime.Now.AddDays(0.0).Date;
          }
          // Items are kept when they start on or after the start date and end before midnight
          // after the end date. For Yesterday that keeps items from yesterday 00:00 up to today
          // 00:00.
          foreach (PipeMillProductionEntity millItem in (await this.PipeMillProductionDataStore.GetItemsAsync(forceRefresh)).Where<PipeMillProductionEntity>(x => x.DateTimeStart >= start.Date && x.DateTimeEnd < end.Date.AddDays(1.0).Date).ToList<PipeMillProductionEntity>())
            this.millItems.Add(millItem);
          int rolledMinutes = this.millItems.Sum<PipeMillProductionEntity>(x => x.RolledMinutes);
          // Integer division already drops the remainder, so 135 minutes show as 2 hrs 15 mins.
          int hours = Convert.ToInt32(Math.Floor(Convert.ToDouble(rolledMinutes / 60)));
          int minutes = rolledMinutes % 60;
          this.RolledTimeText = string.Format("{0} hrs {1} mins", hours, minutes);
          // Counts entries with at least one pipe, while the next line sums NoOfPipe itself.
          this.CoilCountText = this.millItems.Where<PipeMillProductionEntity>(x => x.NoOfPipe > 0).ToList<PipeMillProductionEntity>().Count.ToString("n0");
          this.PileCountText = this.millItems.Sum<PipeMillProductionEntity>(x => x.NoOfPipe).ToString("n0");
          // Each meter converts to 3.28084 feet, so 100 m shows as 328 ft / 100 m.
          this.LengthSummaryText = (this.millItems.Sum<PipeMillProductionEntity>(x => x.CalcLengthM) * 3.28084).ToString("n0") + " ft / " + this.millItems.Sum<PipeMillProductionEntity>(x => x.CalcLengthM).ToString("n0") + " m";
          // DBWeight is taken as pounds at 0.0005 tons per pound, so 4,000 lbs reads as 2.0 tons.
          this.WeightSummaryText = (this.millItems.Sum<PipeMillProductionEntity>(x => x.DBWeight) * 0.0005).ToString("n1") + " tons / " + this.millItems.Sum<PipeMillProductionEntity>(x => x.DBWeight).ToString("n0") + " lbs";
          // Stamped only after a full rebuild, so an exception above leaves the old stamp and the
          // next call reloads.
          this.refreshedDateTime = DateTime.Now;
        }
      }
      catch (Exception ex)
      {
      }
      finally
      {
        this.IsRefreshing = false;
        this.IsBusy = false;
      }
    }
  }
}
