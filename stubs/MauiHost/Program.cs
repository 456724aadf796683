// Stands in for the phone that runs the app: stores PIPELINE_SERVER_URL as the app's server setting, starts MauiProgram's app
// headless, prints the current page and acts on lines from standard input: show, tap <name|text> [row], type <name> <text>,
// back, go <route>, answer <button>, photo <file>, location <lat> <lon>, quit.
using System.Globalization;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using NORREVO.App.PipelineMauiApp;

var url = Environment.GetEnvironmentVariable("PIPELINE_SERVER_URL");
if (!string.IsNullOrEmpty(url))
{
    Preferences.Default.Set("PipelineServerUrl", url);
}

if (Environment.GetEnvironmentVariable("HOST_TRACE") == "1")
{
    AppDomain.CurrentDomain.FirstChanceException += (s, e) => Console.Error.WriteLine($"! {e.Exception.GetType().Name}: {e.Exception.Message}");
}

var driver = new HostDriver();
MauiApp app = null;
driver.Run(() => app = MauiProgram.CreateMauiApp());
if (app != null)
{
    driver.Start(app);
}
Console.Write(driver.Print());

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    var space = line.IndexOf(' ');
    var command = (space < 0 ? line : line[..space]).ToLowerInvariant();
    var rest = space < 0 ? "" : line[(space + 1)..].Trim();
    if (command.Length == 0 || command.StartsWith('#'))
    {
        continue;
    }
    Console.WriteLine("> " + line);
    try
    {
        switch (command)
        {
            case "quit":
            case "exit":
                return;
            case "show":
                driver.Run(null);
                break;
            case "tap":
                var words = Words(rest);
                int? row = words.Count > 1 && int.TryParse(words[^1], out var r) ? r : null;
                driver.Tap(string.Join(" ", row == null ? words : words.SkipLast(1)), row);
                break;
            case "type":
                var name = Words(rest).FirstOrDefault() ?? "";
                var text = rest.StartsWith('"') ? rest[Math.Min(rest.Length, name.Length + 2)..] : rest[name.Length..];
                driver.Type(name, Unquote(text.Trim()));
                break;
            case "back":
                if (!driver.Back())
                {
                    Console.WriteLine("(nothing to go back to)");
                }
                break;
            case "go":
                driver.Go(rest);
                break;
            case "answer":
                driver.Answer(Unquote(rest));
                Console.WriteLine("(the next alert is answered " + Unquote(rest) + ")");
                continue;
            case "photo":
                driver.Photo(Unquote(rest));
                Console.WriteLine("(photo queued: " + Path.GetFullPath(Unquote(rest)) + ")");
                continue;
            case "location":
                var numbers = Words(rest).Select(w => double.Parse(w, CultureInfo.InvariantCulture)).ToList();
                driver.Location(numbers[0], numbers[1]);
                Console.WriteLine($"(location set: {numbers[0]}, {numbers[1]})");
                continue;
            default:
                Console.WriteLine("commands: show | tap <name|text> [row] | type <name> <text> | back | go <route> | answer <button> | photo <file> | location <lat> <lon> | quit");
                continue;
        }
    }
    catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is ArgumentException)
    {
        Console.WriteLine("? " + ex.Message);
        continue;
    }
    Console.Write(driver.Print());
}

static List<string> Words(string text)
{
    var words = new List<string>();
    for (var i = 0; i < text.Length; i++)
    {
        if (text[i] == ' ')
        {
            continue;
        }
        var quoted = text[i] == '"';
        var end = quoted ? text.IndexOf('"', i + 1) : text.IndexOf(' ', i);
        end = end < 0 ? text.Length : end;
        words.Add(text[(quoted ? i + 1 : i)..end]);
        i = end;
    }
    return words;
}

static string Unquote(string text) => text.Length >= 2 && text[0] == '"' && text[^1] == '"' ? text[1..^1] : text;
