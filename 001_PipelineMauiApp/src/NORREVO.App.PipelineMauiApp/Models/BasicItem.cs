/*
 * A flat, general-purpose record of string, double and int slots with no behaviour of its own.
 * Every string member starts as an empty string, so a reader gets null only if one is assigned.
 */
namespace NORREVO.App.PipelineMauiApp.Models
{
    public class BasicItem
    {
        /// <summary>
        /// Id and ParentId are plain strings that nothing here links or checks, so any tree built
        /// from ParentId is the caller's job.
        /// </summary>
        public string Id { get; set; } = string.Empty;
        public string FaIcon { get; set; } = string.Empty;
        public string ParentId { get; set; } = string.Empty;
        public string Header { get; set; } = string.Empty;
        public string Description1 { get; set; } = string.Empty;

        public double Double1 { get; set; }//used for totals etc
        public double Double2 { get; set; }
        public int Int1 { get; set; }
        public int Int2 { get; set; }

        public string Description2 { get; set; } = string.Empty;

        public string Description3 { get; set; } = string.Empty;

        public string Description4 { get; set; } = string.Empty;

        public string Description5 { get; set; } = string.Empty;

        public string Description6 { get; set; } = string.Empty;

        public string httpLink { get; set; } = string.Empty;
    }
}
