/*
 * Fetches the user's vacation bank figures from the web client each time the page appears and maps
 * the returned list onto the page's text properties. Element 0 feeds BankText, element 1 feeds
 * ProgressText and ProgressShow, element 2 feeds UpcomingText, and an optional element 3 feeds the
 * end-of-year text.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    /// <summary>
    /// Page ViewModel for Time Off Bank
    /// </summary>

    public class TimeOffBankViewModel : BaseViewModel
    {
        public TimeOffBankViewModel()
        {
            Title = "Banked Vacation Time";
       }

        /// <summary>
        /// Public fields back the properties; assigning a field directly skips SetProperty's change
        /// notification.
        /// </summary>
        public bool progressShow = false;
        public string bankText = string.Empty;
        public string progressText = string.Empty;
        public string upcomingText = string.Empty;
        public string eoyText = string.Empty;
        private bool _eoyShow = false;

        public string BankText
        {
            get => bankText;
            set => SetProperty(ref bankText, value);
        }

        public string ProgressText
        {
            get => progressText;
            set => SetProperty(ref progressText, value);
        }

        public string UpcomingText
        {
            get => upcomingText;
            set => SetProperty(ref upcomingText, value);
        }

        public string EoyText
        {
            get => eoyText;
            set => SetProperty(ref eoyText, value);
        }

        public bool ProgressShow
        {
            get => progressShow;
            set => SetProperty(ref progressShow, value);
        }

        public bool EoyShow
        {
            get => _eoyShow;
            set => SetProperty(ref _eoyShow, value);
        }

        public async void OnAppearing()
        {
            try
            {

                if (IsBusy) return;

                IsBusy = true;
                // Reset on each appearance so the end-of-year text stays hidden unless a fourth
                // element arrives.
                EoyShow = false;

                var result = await PipelineAppWebClient.Client.MyVacationBankInfo();

                if (result.Success)
                {
                    // The exact text "Banked ( hours) as of" becomes "N/A"; otherwise "Banked " is
                    // replaced by a space.
                    BankText = result.Data[0].ToString().Trim() == "Banked ( hours) as of" ? "N/A" : result.Data[0].ToString().Replace("Banked ", " ");
                    // A value starting "0.0" counts as zero: the progress line is hidden and the
                    // upcoming line reads "Nothing Booked".
                    ProgressText = result.Data[1].ToString().StartsWith("0.0") ? "" : result.Data[1].ToString();
                    ProgressShow = (result.Data[1].ToString().StartsWith("0.0") ? false : true);
                    UpcomingText = result.Data[2].ToString().StartsWith("0.0") ? "Nothing Booked" : result.Data[2].ToString();

                    // The current year followed by ": ", which is stripped from element 3 below.
                    string yr = DateTime.Now.ToString("yyyy: ");

                    if (result.Data.Count == 3)
                    {
                        EoyText = "N/A";
                        return;
                    }

                    // "By the end of " and the year prefix are removed, so "By the end of <year>:
                    // 40 hours" becomes "40 hours".
                    string source = result.Data[3].ToString().Replace("By the end of ", "").Replace(yr, "");

                    EoyText = "Projected bank for end of " + DateTime.Now.ToString("yyyy") + "\n" + source;
                    EoyShow = true;
                }
                else
                    BankText = "Could not retrieve vacation bank info:\n" + result.Message;
                // Errors are swallowed, and finally clears IsBusy on every path, including the
                // early three-element return.
                return;

            }
            catch (Exception)
            {

                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
