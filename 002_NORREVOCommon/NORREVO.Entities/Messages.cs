/*
 * Data shapes for messages sent to an employee, with their response flags and dates, and for
 * questions with their choices and the result of answering one; none of them holds logic beyond a
 * default value.
 */
namespace NORREVO.Entities
{
    public class PipelineMessageEntity
    {
        public int PipelineMessageKey { get; set; }
        public string EmpID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string FromName { get; set; }
        public DateTime? SentOn { get; set; }
        public bool IsRead { get; set; }
        public bool NeedToRespond { get; set; }
        public bool ForceResponse { get; set; }
        public bool IsRespondedTo { get; set; }
        public DateTime? RequireResponseBy { get; set; }
        public DateTime? ResponseDate { get; set; }
        public int? ResponseDefinitionKey { get; set; }
        public int? DocumentKey { get; set; }
        public string DocumentTitle { get; set; }
        public string URL { get; set; }
        public string URLLink { get; set; }
    }

    public class PipelineResponseQuestionStub
    {
        public int PipelineResponseQuestionKey { get; set; }
    }

    public class QuestionOptionsEntity
    {
        public string Description { get; set; }
        public QuestionTypeEnum QuestionType { get; set; }
        /// <summary>
        /// Starts as an empty list, so a question built without choices can be enumerated at once;
        /// it becomes null only if a caller or a deserializer sets it to null.
        /// </summary>
        public List<QuestionChoiceEntity> Choices { get; set; } = new List<QuestionChoiceEntity>();
        public bool MustCompleteCorrectly { get; set; }
        public string CorrectAnswer { get; set; }
        public string ExplanationTextForIncorrect { get; set; }
    }

    public class QuestionChoiceEntity
    {
        public string ChoiceId { get; set; }
        public string Description { get; set; }
    }

    public class QuestionResult
    {
        public bool ContinueNextQuestion { get; set; }
        public string ErrorDisplay { get; set; }
    }
}
