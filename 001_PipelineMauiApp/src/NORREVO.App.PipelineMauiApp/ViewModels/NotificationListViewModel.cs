/*
 * Lists the user's pipeline messages as three-line rows and opens the detail page for a chosen
 * row. OnAppearing clears the selection and calls ExecuteLoadItemsCommand. That method reloads
 * every message from the data store and sets the HasRecords/HasNoRecords pair. It then rebuilds
 * DisplayItems: first messages that force a response and are unanswered, then all remaining
 * messages. Each group is ordered newest first. processSingleItem turns each message into a row
 * with a status icon. Tapping a row and setting SelectedItem both lead to OnItemSelected, which
 * navigates with the row's ItemID.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.Entities;
using System.Collections.ObjectModel;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    class NotificationListViewModel : BaseViewModel, IQueryAttributable
    {
        #region Constants

        public const string ViewName = "NotificationListPage";

        #endregion Constants

        /// <summary>
        /// Replaced with a fresh list on each load, and it is the source from which DisplayItems is
        /// rebuilt.
        /// </summary>
        public List<PipelineMessageEntity> NotificationItems { get; set; } = new List<PipelineMessageEntity>();
        /// <summary>
        /// Get-only and only cleared and refilled, so a bound view keeps observing the same
        /// collection across reloads.
        /// </summary>
        public ObservableCollection<TripleLineItem> DisplayItems { get; }

        public NotificationListViewModel()
        {
            Title = "Notifications";
            DisplayItems = new ObservableCollection<TripleLineItem>();

            // The tap command and the SelectedItem setter share OnItemSelected, so either way of
            // picking a row navigates.
            ItemTapped = new Command<TripleLineItem>(OnItemSelected);
        }

        public Command<TripleLineItem> ItemTapped { get; }

        private TripleLineItem? _selectedItem;

        private bool hasRecords;

        /// <summary>
        /// Always set together with HasNoRecords to the opposite value, from whether the last load
        /// returned any messages.
        /// </summary>
        public bool HasRecords
        {
            get => hasRecords;
            set => SetProperty(ref hasRecords, value);
        }

        private bool hasNoRecords;

        public bool HasNoRecords
        {
            get { return hasNoRecords; }
            set { SetProperty(ref hasNoRecords, value); }
        }

        public TripleLineItem? SelectedItem
        {
            get => _selectedItem;
            // Every assignment triggers navigation. A null value is ignored by OnItemSelected,
            // which is what lets OnAppearing clear the selection safely.
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }


        public async void OnAppearing()
        {
            IsBusy = true;
            // Clearing the selection leaves no row highlighted when the page returns. Because null
            // is ignored, this does not navigate.
            SelectedItem = null;

            await ExecuteLoadItemsCommand();
        }

        async void OnItemSelected(TripleLineItem item)
        {
            // Null arrives when the selection is cleared, and nothing should open then.
            if (item == null)
                return;

            // This will push the NotificationDetailViewModel onto the navigation stack
            await Navigation.NavigateToAsync<NotificationDetailViewModel>(item.ItemID);
        }

        /// <summary>
        /// IsBusy stays true for the whole rebuild, and the finally block clears it even when the
        /// load throws. An exception ends the rebuild with whatever rows were already added.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                NotificationItems.Clear();
                DisplayItems.Clear();
                NotificationItems = (await PipelineMessageDataStore.GetItemsAsync(false)).ToList();
                // Exactly one of the two flags is true, so the view can show either the list or an
                // empty-state message.
                if(NotificationItems.Count == 0)
                {
                    HasNoRecords = true;
                    HasRecords = false;
                }
                else
                {
                    HasNoRecords = false;
                    HasRecords = true;
                }
                // The first pass takes messages that force a response and are still unanswered.
                // They are sorted by SentOn descending, then read before unread. Example: forced A
                // sent on day 5, unforced B on day 9, and forced C on day 7 produce the order C, A
                // here, with B added in the second pass.
                var items = NotificationItems.Where(x => x.ForceResponse && !x.IsRespondedTo)
                    .ToList().OrderByDescending(x => x.SentOn).ThenByDescending(i => i.IsRead).ToList();
                foreach (var itm in items)
                {
                    DisplayItems.Add(await processSingleItem(itm));
                }


                // The second pass uses the same ordering over all messages but skips any already
                // in the first list, so each message appears once, after the forced ones.
                var notResponded = NotificationItems.OrderByDescending(x => x.SentOn).ThenByDescending(i => i.IsRead).ToList();
                foreach (var itm in notResponded)
                {
                    if (!items.Contains(itm))
                    {
                        DisplayItems.Add(await processSingleItem(itm));
                    }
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
        /// Builds one row from a message. A missing SentOn or RequireResponseBy falls back to the
        /// current time. RightTopText shows the sent date as an abbreviated month and two-digit
        /// day. The row's ItemID carries the message key that OnItemSelected navigates with.
        /// </summary>
        async Task<TripleLineItem> processSingleItem(PipelineMessageEntity item)
        {
            var itm = new TripleLineItem
            {
                ItemID = item.PipelineMessageKey.ToString(),
                Date1 = item.SentOn ?? DateTime.Now,
                Date2 = item.RequireResponseBy ?? DateTime.Now,
                LeftTopText = item.Title,
                LeftMiddleText = item.FromName,
                RightTopText = $"{item.SentOn ?? DateTime.Now:MMM dd}",
            };
            // The first matching branch wins. Unanswered messages that need or force a response
            // get the red glyph. Read messages that were answered, or that need no response, get
            // the green glyph. Any other message needing a response is red, and everything else is
            // grey. Example: NeedToRespond true, IsRespondedTo true and IsRead false skips the
            // first four branches and ends red.
            if (item.IsRespondedTo == false && item.NeedToRespond)
            {
                itm.Icon = "\ue835";
                itm.IconColor = Colors.Red;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            else if (!item.IsRespondedTo && item.ForceResponse)
            {
                itm.Icon = "\ue835";
                itm.IconColor = Colors.Red;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            else if (item.IsRespondedTo && item.NeedToRespond && item.IsRead)
            {
                itm.Icon = "\ue834";
                itm.IconColor = Colors.Green;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            else if (!item.NeedToRespond && item.IsRead)
            {
                itm.Icon = "\ue834";
                itm.IconColor = Colors.Green;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            else if (item.NeedToRespond)
            {
                itm.Icon = "\ue835";
                itm.IconColor = Colors.Red;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            else
            {
                itm.Icon = "\ue835";
                itm.IconColor = Colors.Grey;
                itm.IconFontFamily = "MaterialIconsOutline";
            }
            itm.HasLeftIcon = true;

            itm.RightBottomText = string.Empty;
            // The row is built synchronously. The Task wrapper only matches the awaited call
            // sites.
            return await Task.FromResult(itm);
        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // nothing
        }
    }
}
