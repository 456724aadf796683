/*
 * Chooses a payroll item's icon glyph and colour by keyword search in the upper-cased job number
 * and cost description, and returns an already-completed task.
 */
using NORREVO.App.PipelineMauiApp.Models;

namespace NORREVO.App.PipelineMauiApp.Services;

public static class CommonMauiDataProcessing
{
    public static Task<(string Icon, Color IconColor, string IconFontFamily)> PayrollItemIcon(string jobNo, string ccDesc)
    {
        // The arms are tested top to bottom, so the first keyword wins: "SHOP TRAVEL" gets the
        // travel glyph, and "STAT" also matches words such as "STATION".
        string desc = $"{jobNo} {ccDesc}".ToUpperInvariant();
        (string icon, Color color) = desc switch
        {
            _ when desc.Contains("TRAVEL") => ("\uE531", Colors.SteelBlue),
            _ when desc.Contains("VACATION") || desc.Contains("HOLIDAY") || desc.Contains("STAT") => ("\uEB3E", Colors.Green),
            _ when desc.Contains("SICK") => ("\uE548", Colors.OrangeRed),
            _ when desc.Contains("SHOP") || desc.Contains("YARD") => ("\uE869", Colors.DarkOrange),
            _ => ("\uE8F9", Colors.Grey)
        };
        return Task.FromResult((icon, color, FontFamilies.MaterialIconsOutline));
    }
}
