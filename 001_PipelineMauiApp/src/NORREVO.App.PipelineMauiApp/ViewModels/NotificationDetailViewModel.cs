/*
 * Shows one pipeline message and decides whether the user can respond to it. ApplyQueryAttributes
 * must run before OnAppearing: it stores the message key, and OnAppearing does nothing while that
 * key is blank. OnAppearing loads the message and its response questions through the data stores,
 * then sets ShowRespondTo from them. The two commands act on the loaded Notification. One
 * downloads and opens its attachment, and the other navigates to the response page with the
 * message key.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using System.Windows.Input;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    class NotificationDetailViewModel : BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Recomputed in OnAppearing. It is true only when at least one response question exists
        /// and the message is not yet marked as responded to.
        /// </summary>
        private bool showRespondTo;

        // Add properties for commands
        public ICommand OpenAttachment { get; }

        public ICommand OpenResponsePage { get; }

        public PipelineMessageEntity Notification
        {
            get => notification;
            set => SetProperty(ref notification, value);
        }

        /// <summary>
        /// Stays empty until ApplyQueryAttributes sets it, and OnAppearing returns early while it
        /// is blank.
        /// </summary>
        private string _pipelineMessageKey = String.Empty;

        private PipelineMessageEntity notification = new PipelineMessageEntity();
        private List<PipelineResponseQuestionStub> responseQuestions = new List<PipelineResponseQuestionStub>();

        public NotificationDetailViewModel()
        {
            Title = "Message";

            Notification = new PipelineMessageEntity();
            OpenAttachment = new Command(OnOpenAttachment);
            OpenResponsePage = new Command(OnOpenResponsePage);
        }

        public List<PipelineResponseQuestionStub> ResponseQuestions
        {
            get => responseQuestions;
            set => SetProperty(ref responseQuestions, value);
        }

        public bool ShowRespondTo
        {
            get => showRespondTo;
            set => SetProperty(ref showRespondTo, value);
        }

        /// <summary>
        /// DocumentKey only decides whether an attachment exists. The request identifies the file
        /// by the message key. The file is fully downloaded before it is launched, which is why the
        /// two awaits run in this order.
        /// </summary>
        private async void OnOpenAttachment()
        {
            if (Notification is not null)
            {
                if (Notification.DocumentKey.HasValue)
                {
                    DownloadViewModel download = new DownloadViewModel("api/Pipeline/MessageDocumentWithID", new { id = Notification.PipelineMessageKey.ToString() });
                    await download.StartDownloadAsync();
                    await download.LaunchFileAsync();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No attachement found", "OK");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error", "No attachement found", "OK");
            }
        }

        /// <summary>
        /// Gated by ShowRespondTo, so navigation happens only after OnAppearing has found
        /// unanswered questions. The message key is passed on so the response page can load the
        /// same message.
        /// </summary>
        private async void OnOpenResponsePage()
        {
            if (Notification is not null)
            {
                if (ShowRespondTo)
                {
                    await Navigation.NavigateToAsync<NotificationResponseViewModel>(Notification.PipelineMessageKey);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "No Notifcation Responses Needed", "OK");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error", "No Notifcation Responses Needed", "OK");
            }
        }

        public async void OnAppearing()
        {
            // A blank key means no message was selected, so nothing is loaded and the defaults
            // stay in place.
            if (!_pipelineMessageKey.IsNotNullOrEmptyOrWhitespace())
            {
                return;
            }
            Notification = await PipelineMessageDataStore.GetItemAsync(_pipelineMessageKey);
            // A message with no response definition gets an empty question list, which makes
            // ShowRespondTo false below.
            if (Notification.ResponseDefinitionKey is not null)
            {
                var tmp = await PipelineResponseQuestionDataStore.GetItemListAsync(Notification.ResponseDefinitionKey.ToString());
                ResponseQuestions = tmp.ToList();
            }
            else
            {
                ResponseQuestions = new List<PipelineResponseQuestionStub>();
            }

            // Example: 3 questions and IsRespondedTo false gives true. The same 3 questions with
            // IsRespondedTo true, or 0 questions, gives false.
            ShowRespondTo = ResponseQuestions.Count > 0 && !Notification.IsRespondedTo;
        }

        /// <summary>
        /// Re-fetches the message by the key of the Notification currently held, so the property
        /// reflects the stored state when the page is left.
        /// </summary>
        public async void OnDisappearing()
        {
            Notification = await PipelineMessageDataStore.GetItemAsync(Notification.PipelineMessageKey.ToString());
        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // The "id" value is URL-decoded and split on commas, and only the first segment is
            // kept. For example, "abc,xyz" stores "abc".
            var qryID = System.Web.HttpUtility.UrlDecode(query["id"] as string);
            var lst = qryID.Split(',');
            {
                if (lst.Count() > 0)
                {
                    _pipelineMessageKey = lst[0];
                }
                else
                {
                    _pipelineMessageKey = string.Empty;
                }
            }
        }
    }
}
