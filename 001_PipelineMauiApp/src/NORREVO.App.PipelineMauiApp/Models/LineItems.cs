/*
 * Row models for list cells with top and bottom texts on each side, plus a middle pair in the
 * triple variant, optional icons and separator bars.
 */
namespace NORREVO.App.PipelineMauiApp.Models
{
    public class DoubleLineItem
    {
        public string ItemID { get; set; } = string.Empty;
        public string ParentID { get; set; } = string.Empty;
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public string LeftTopText { get; set; } = string.Empty;
        public string LeftBottomText { get; set; } = string.Empty;
        public string RightTopText { get; set; } = string.Empty;
        public string RightBottomText { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public Color IconColor { get; set; } = Colors.Grey;
        public string IconFontFamily { get; set; } = FontFamilies.MaterialIconsOutline;
        public string IconRightFontFamily { get; set; } = FontFamilies.MaterialIconsOutline;
        public bool HasLeftIcon { get; set; }
        public bool HasRightIcon { get; set; }
        public bool TopBar { get; set; }
        public bool BottomBar { get; set; }
        public bool SpecialBool { get; set; }
        public bool IsNew { get; set; }

        /// <summary>
        /// Null and empty both count as no text; a string of spaces counts as text.
        /// </summary>
        public bool HasBottomLeftText => !string.IsNullOrEmpty(LeftBottomText);
        /// <summary>
        /// Inverse flag, so a binding can show another element when the bottom text is absent.
        /// </summary>
        public bool NoBottomLeftText => !HasBottomLeftText;
        public bool HasBottomRightText => !string.IsNullOrEmpty(RightBottomText);
        public bool NoBottomRightText => !HasBottomRightText;
    }

    public class TripleLineItem : DoubleLineItem
    {
        public string LeftMiddleText { get; set; } = string.Empty;
        public string RightMiddleText { get; set; } = string.Empty;
    }

    /// <summary>
    /// Font alias matching the name under which the startup code registers the outlined icon font.
    /// </summary>
    public static class FontFamilies
    {
        public const string MaterialIconsOutline = "MaterialIconsOutline";
    }
}
