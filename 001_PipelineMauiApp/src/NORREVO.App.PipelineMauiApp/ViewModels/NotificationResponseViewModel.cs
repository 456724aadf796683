/*
 * Takes the user through a message's response questions one at a time and submits each answer.
 * ApplyQueryAttributes stores the message key. OnAppearing then loads the message and its question
 * list, sets the index to -1 and calls ExecuteLoadCommand, which shows the first question. Each
 * Next press runs ExecuteLoadCommand again: it sends the current answer through the web client and
 * advances the index. After the last question it reports completion and navigates back. Input
 * reaches SelectedItem from list selection, from ResponseText or from SelectAcknowledge, and
 * CheckedValueChanged and the SelectAcknowledge setter enable the button.
 */
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;
using System.Collections.ObjectModel;
using System.Web;
using System.Windows.Input;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    class NotificationResponseViewModel : BaseViewModel, IQueryAttributable
    {
        private string _pipelineMessageKey = String.Empty;
        /// <summary>
        /// A value of -1 means no question is on screen yet. Otherwise it is the index in
        /// ResponseQuestions of the question being answered.
        /// </summary>
        private int _QuestionIndex = 0;

        private bool showResponseList = false;
        private bool showAcknowledge = false;
        private bool selectAcknowledge = false;

        /// <summary>
        /// Holds the choice labels for list-style questions and is cleared before each new question
        /// is shown.
        /// </summary>
        public ObservableCollection<string> ResponseItems { get; set; } = new();

        /// <summary>
        /// Holds the current answer: a chosen list label, trimmed typed text, or "true"/"False" for
        /// acknowledgments.
        /// </summary>
        private string _selectedItem = String.Empty;
        public string SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        private bool nextButtonEnabled = false;

        // Add properties for commands
        public ICommand NextButton { get; }

        public ICommand CheckChanged { get; }

        public PipelineMessageEntity Notification
        {
            get => notification;
            set => SetProperty(ref notification, value);
        }

        public List<PipelineResponseQuestionStub> ResponseQuestions
        {
            get => responseQuestions;
            set => SetProperty(ref responseQuestions, value);
        }

        public QuestionOptionsEntity QuestionOptions
        {
            get => questionOptions;
            set => SetProperty(ref questionOptions, value);
        }

        public bool ShowResponseList
        {
            get => showResponseList;
            set => SetProperty(ref showResponseList, value);
        }

        public bool ShowAcknowledge
        {
            get => showAcknowledge;
            set => SetProperty(ref showAcknowledge, value);
        }

        /// <summary>
        /// Ticking the box enables the button, labelled "Done and Submit" on the last question and
        /// "Next" otherwise. Unticking clears the answer and disables the button.
        /// </summary>
        public bool SelectAcknowledge
        {
            get => selectAcknowledge;
            set
            {
                selectAcknowledge = value; SetProperty(ref selectAcknowledge, value);
                if (value == true)
                {
                    NextButtonEnabled = true;
                    if (_QuestionIndex == ResponseQuestions.Count - 1)
                    {
                        NextButtonText = "Done and Submit";
                    }
                    else
                    {
                        NextButtonText = "Next";
                    }
                }
                else
                {
                    SelectedItem = String.Empty;
                    NextButtonEnabled = false;
                    NextButtonText = "Please Enter Response";
                }
            }
        }

        public bool NextButtonEnabled
        {
            get => nextButtonEnabled;
            set => SetProperty(ref nextButtonEnabled, value);
        }

        private string nextButtonText = "Next";
        public string NextButtonText
        {
            get => nextButtonText;
            set => SetProperty(ref nextButtonText, value);
        }

        private bool showPopup = false;
        public bool ShowPopup
        {
            get => showPopup;
            set => SetProperty(ref showPopup, value);
        }

        private string popupText = string.Empty;
        public string PopupText
        {
            get => popupText;
            set => SetProperty(ref popupText, value);
        }

        private bool closePopup = false;
        public bool ClosePopup
        {
            get => closePopup;
            set => SetProperty(ref closePopup, value);
        }

        private bool showTextEntry = false;
        public bool ShowTextEntry
        {
            get => showTextEntry;
            set => SetProperty(ref showTextEntry, value);
        }

        private String responseText = string.Empty;
        public String ResponseText
        {
            get => responseText; // Return the backing property
            // Only a changed value is processed. The trimmed text is mirrored into SelectedItem,
            // so "  ok " becomes "ok".
            set
            {
                if (responseText != value) // Check if the value has changed
                {
                    responseText = value; // Update the backing property
                    SelectedItem = value.Trim();    // run this code AFTER setting the value
                }
            }
        }

        private PipelineMessageEntity notification = new PipelineMessageEntity();
        private List<PipelineResponseQuestionStub> responseQuestions = new List<PipelineResponseQuestionStub>();
        private QuestionOptionsEntity questionOptions = new QuestionOptionsEntity();


        public NotificationResponseViewModel()
        {
            Title = "Message";

            Notification = new PipelineMessageEntity();
            NextButton = new Command(OnNextButton);
        }

        public void SetNextButton()
        {
            NextButtonEnabled = false;
            NextButtonText = "Please Enter Text";
        }

        private async void OnNextButton()
        {
            await ExecuteLoadCommand();
        }

        /// <summary>
        /// Decides whether the current answer lets the user go on. Multi-line questions need at
        /// least 3 characters, so "ok" disables the button and "yes" enables it. Any other type is
        /// enabled by any non-blank answer. On the last question the enabled label is "Done and
        /// Submit". The method returns true in every case, including when an exception is
        /// swallowed.
        /// </summary>
        public async Task<bool> CheckedValueChanged()
        {

            try
            {
                if (SelectedItem.IsNotNullOrEmptyOrWhitespace())
                {
                    if (QuestionOptions.QuestionType == QuestionTypeEnum.MultiLine)
                    {
                        if (SelectedItem.Count() >= 3)
                        {
                            NextButtonEnabled = true;

                            if (_QuestionIndex == ResponseQuestions.Count - 1)
                            {
                                NextButtonText = "Done and Submit";
                            }
                            else
                            {
                                NextButtonText = "Next";
                            }
                        }
                        else
                        {
                            NextButtonEnabled = false;
                            NextButtonText = "Please Enter Text";
                        }
                    }
                    else
                    {
                        NextButtonEnabled = true;

                        if (_QuestionIndex == ResponseQuestions.Count - 1)
                        {
                            NextButtonText = "Done and Submit";
                        }
                        else
                        {
                            NextButtonText = "Next";
                        }
                    }
                }
                else
                {
                    NextButtonEnabled = false;
                    NextButtonText = "Please Enter Response";
                }
            }
            catch (Exception)
            {
            }

            return await Task.FromResult(true);
        }


        public async void OnAppearing()
        {
            // With a blank key nothing is loaded, but ExecuteLoadCommand still runs with the
            // current index and question list.
            if (_pipelineMessageKey.IsNotNullOrEmptyOrWhitespace())
            {
                Notification = await PipelineMessageDataStore.GetItemAsync(_pipelineMessageKey);

                var response = await PipelineResponseQuestionDataStore.GetItemListAsync(Notification.ResponseDefinitionKey.ToString());
                ResponseQuestions = response.ToList();

                // Starting at -1 makes the next ExecuteLoadCommand skip submission and increment
                // to index 0, the first question.
                _QuestionIndex = -1;
            }

            await ExecuteLoadCommand();
        }


        /// <summary>
        /// Does no setup, because the message key arrives through ApplyQueryAttributes instead.
        /// </summary>
        public override Task InitializeAsync(object parameter)
        {
            return Task.CompletedTask;
        }

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // Parses the key the same way as the detail page: the URL-decoded "id" is split on
            // commas and the first segment is kept.
            var qryID = HttpUtility.UrlDecode(query["id"] as string);
            var lst = qryID.Split(',');
            {
                if (lst.Count() > 0)
                {
                    _pipelineMessageKey = lst[0];
                }
            }
        }

        /// <summary>
        /// Works in two stages. If a question is on screen (index 0 or more), it validates and
        /// submits that answer and returns early on any refusal. It then either loads the next
        /// question or, after the last one, reports completion. Every path returns true, and IsBusy
        /// is cleared in the finally block.
        /// </summary>
        public async Task<bool> ExecuteLoadCommand()
        {
            IsBusy = true;

            try
            {
                ServiceResponse<QuestionResult> response;

                if (_QuestionIndex >= 0)
                {
                    // For multi-line questions, the typed text is copied into SelectedItem. A
                    // short answer only disables the button, and the answer is still sent below.
                    if (QuestionOptions.QuestionType == QuestionTypeEnum.MultiLine)
                    {
                        SelectedItem = ResponseText;
                        if (SelectedItem.Length < 3)
                        {
                            NextButtonEnabled = false;
                        }
                    }
                    else if (QuestionOptions.QuestionType == QuestionTypeEnum.Acknowledgment)
                    {
                        // An unticked acknowledgment returns before submitting, so the index and
                        // question stay the same.
                        if (SelectAcknowledge)
                        {
                            SelectedItem = "true";
                        }
                        else
                        {
                            SelectedItem = "False";
                            NextButtonEnabled = false;
                            NextButtonText = "Please Acknowledge";
                            return await Task.FromResult(true);
                        }
                    }

                    // For questions with choices, the answer is matched to a choice description,
                    // trimmed and case-insensitive, and replaced by that choice's ChoiceId.
                    // Example: "yes" matches a description of "YES " and sends its ChoiceId.
                    String trimmedSelectedItem = SelectedItem.Trim();
                    if (QuestionOptions.Choices.Count > 0)
                    {
                        trimmedSelectedItem = QuestionOptions.Choices.Where(s=>s.Description.Trim().ToUpper() == trimmedSelectedItem.ToUpper()).FirstOrDefault().ChoiceId;
                    }

                    // When the answer must be correct, a mismatch shows the explanation and
                    // returns without submitting, so the user stays on the question. Otherwise a
                    // mismatch only shows the explanation, if there is one, and the answer is
                    // still sent.
                    if (QuestionOptions.MustCompleteCorrectly)
                    {
                        if (trimmedSelectedItem.ToUpper() != QuestionOptions.CorrectAnswer.Trim().ToUpper())
                        {
                            await Shell.Current.DisplayAlert("Incorrect", QuestionOptions.ExplanationTextForIncorrect, "Ok");
                            return await Task.FromResult(true);
                        }
                    }
                    else if (trimmedSelectedItem.ToUpper() != QuestionOptions.CorrectAnswer.Trim().ToUpper() && QuestionOptions.ExplanationTextForIncorrect.IsNotNullOrEmptyOrWhitespace())
                    {
                        await Shell.Current.DisplayAlert("Incorrect", QuestionOptions.ExplanationTextForIncorrect, "Ok");
                    }

                    // Submits the answer for the message key and the current question's key.
                    response = await PipelineAppWebClient.Client.AnswerQuestion(Notification.PipelineMessageKey.ToString(),ResponseQuestions[_QuestionIndex].PipelineResponseQuestionKey.ToString(), trimmedSelectedItem);
                    // On failure, or when the server says not to continue, the server's
                    // ErrorDisplay text is shown when present, with a generic message otherwise.
                    // The method returns without advancing.
                    if (response.Success == false || response.Data.ContinueNextQuestion == false)
                    {
                        if (response.Data.ErrorDisplay.IsNotNullOrEmptyOrWhitespace())
                        {
                            await Shell.Current.DisplayAlert("Error", response.Data.ErrorDisplay, "Ok");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("Error", "There was a problem submitting your response.", "Ok");
                        }
                        return await Task.FromResult(true);
                    }
                }

                ResponseItems.Clear();

                // Example with 3 questions: successive calls move the index -1→0, 0→1 and 1→2. At
                // 2 the test 2 < 2 fails and the finish branch runs. With an empty list, -1 < -1
                // fails, so the first call goes straight to finishing.
                if (_QuestionIndex < ResponseQuestions.Count - 1)
                {
                    _QuestionIndex++;

                    // The options for the new question decide which input control is shown.
                    QuestionOptions = await PipelineQuestionOptionsDataStore.GetItemAsync(ResponseQuestions[_QuestionIndex].PipelineResponseQuestionKey.ToString());


                    // Every input is hidden and the button disabled first, so nothing from the
                    // previous question stays visible or enabled.
                    ShowTextEntry = false;
                    ShowResponseList = false;
                    ShowAcknowledge = false;
                    NextButtonEnabled = false;
                    NextButtonText = "Please Enter Response";

                    // True/false and yes/no get two fixed list items. Multi-line gets a text entry
                    // and acknowledgment gets a checkbox. Any other type lists its trimmed choice
                    // descriptions, or shows no input when it has none.
                    if (QuestionOptions.QuestionType == QuestionTypeEnum.TrueFalse)
                    {
                        ShowResponseList = true;
                        ResponseItems.Add("True");
                        ResponseItems.Add("False");
                    }
                    else if (QuestionOptions.QuestionType == QuestionTypeEnum.YesNo)
                    {
                        ShowResponseList = true;
                        ResponseItems.Add("Yes");
                        ResponseItems.Add("No");
                    }
                    else if (QuestionOptions.QuestionType == QuestionTypeEnum.MultiLine)
                    {
                        ShowTextEntry = true;
                    }
                    else if (QuestionOptions.QuestionType == QuestionTypeEnum.Acknowledgment)
                    {
                        ShowAcknowledge = true;
                    }
                    else
                    {
                        if (QuestionOptions.Choices.Count > 0)
                        {
                            ShowResponseList = true;

                            foreach (var option in QuestionOptions.Choices)
                            {
                                ResponseItems.Add(option.Description.Trim());
                            }
                        }
                        else
                        {
                            ShowResponseList = false;
                            ShowTextEntry = false;
                        }
                    }

                    // Clears the previous question's answer so it is not submitted for the new
                    // question.
                    SelectedItem = null;
                }
                else
                {
                    // After the last answer the server is told the questions are finished. Only a
                    // successful response with Data true navigates back. Otherwise an error is
                    // shown and the page stays open.
                    ServiceResponse<bool> finishedResponse = await PipelineAppWebClient.Client.FinishedQuestions(Notification.PipelineMessageKey.ToString());
                    if (finishedResponse.Success == true && finishedResponse.Data == true)
                    {
                        await Navigation.GoBackAsync();
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Error", "There was a problem submitting your questions.", "Ok");
                    }

                    return await Task.FromResult(true);
                }

                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                // Any exception from loading or submitting is shown to the user as its message
                // text, and the method then returns true.
                await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

            return await Task.FromResult(true);
        }
    }
}
