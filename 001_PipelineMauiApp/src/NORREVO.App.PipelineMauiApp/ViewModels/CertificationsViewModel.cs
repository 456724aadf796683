/*
 * Loads the user's courses from the web client, sorts them into four bindable lists, and downloads
 * a course certificate on request. OnAppearing orders courses by expiry and turns each one into a
 * CertificationItem with a status text and colour via ToItem. Required courses go into Required
 * and, when urgent, also into Immediate. The busy flag keeps overlapping loads out.
 */
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

/// <summary>
/// Display wrapper for one course; TextColor stays null unless ToItem sets it.
/// </summary>
public class CertificationItem
{
    public EmployeeCourseEntity Course { get; set; }
    public string Header { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public Color BackgroundColor { get; set; } = Colors.Transparent;
    public Color TextColor { get; set; }
}

public class CertificationsViewModel : BaseViewModel
{
    public ObservableCollection<CertificationItem> Required { get; } = new ObservableCollection<CertificationItem>();
    public ObservableCollection<CertificationItem> Immediate { get; } = new ObservableCollection<CertificationItem>();
    public ObservableCollection<CertificationItem> CustomerSpecific { get; } = new ObservableCollection<CertificationItem>();
    public ObservableCollection<CertificationItem> Other { get; } = new ObservableCollection<CertificationItem>();
    public Command<CertificationItem> DownloadCommand { get; }

    public CertificationsViewModel()
    {
        Title = "Courses and Tickets";
        DownloadCommand = new Command<CertificationItem>(async item => await OnDownload(item));
    }

    public async Task OnAppearing()
    {
        if (IsBusy)
            return;

        IsBusy = true;
        try
        {
            var response = await PipelineAppWebClient.Client.MyCourses();
            // The lists are cleared before the success check, so a failed fetch leaves them empty
            // behind the alert.
            Required.Clear();
            Immediate.Clear();
            CustomerSpecific.Clear();
            Other.Clear();
            if (!response.Success)
            {
                await Shell.Current.DisplayAlert("Error", "Could not retrieve your courses:\n" + response.Message, "OK");
                return;
            }

            // Courses without an expiry sort last through DateTime.MaxValue, then by name.
            foreach (var course in response.Data.OrderBy(x => x.ExpiryDate ?? DateTime.MaxValue).ThenBy(x => x.CourseName))
            {
                var item = ToItem(course);
                if (course.Required)
                {
                    Required.Add(item);
                    // Immediate holds the same item objects as Required. It takes courses that are
                    // not completed or that expire within 30 days, including already-expired ones.
                    // A null expiry compares false and stays out.
                    if (course.CompletedDate == null || course.ExpiryDate < DateTime.Today.AddDays(30))
                        Immediate.Add(item);
                }
                else if (!string.IsNullOrWhiteSpace(course.CustomerName))
                    CustomerSpecific.Add(item);
                else
                    Other.Add(item);
            }
        }
        catch (Exception ex)
        {
            Crashes.LogException(ex);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// The branches are checked in order: not completed, expired, expiring within 30 days, and
    /// otherwise completed. For example, a course completed with an expiry of today plus 10 days
    /// gives "Expires …" in dark orange.
    /// </summary>
    static CertificationItem ToItem(EmployeeCourseEntity course)
    {
        var item = new CertificationItem
        {
            Course = course,
            Header = string.IsNullOrWhiteSpace(course.CustomerName) ? course.CourseName : $"{course.CourseName} ({course.CustomerName})"
        };

        if (course.CompletedDate == null)
        {
            item.Description = "Not completed";
            // Only required courses turn red when incomplete; others keep the default text colour.
            item.TextColor = course.Required ? Colors.Red : null;
        }
        else if (course.ExpiryDate < DateTime.Today)
        {
            item.Description = $"Expired {course.ExpiryDate:MMM d, yyyy}";
            item.TextColor = Colors.Red;
        }
        else if (course.ExpiryDate < DateTime.Today.AddDays(30))
        {
            item.Description = $"Expires {course.ExpiryDate:MMM d, yyyy}";
            item.TextColor = Colors.DarkOrange;
        }
        else
        {
            // This branch is also reached when ExpiryDate is null, because those comparisons are
            // false; then only the completion date shows.
            item.Description = $"Completed {course.CompletedDate:MMM d, yyyy}" + (course.ExpiryDate.HasValue ? $", expires {course.ExpiryDate:MMM d, yyyy}" : "");
        }

        return item;
    }

    async Task OnDownload(CertificationItem item)
    {
        if (item == null)
            return;

        if (!item.Course.HasCertificate)
        {
            await Shell.Current.DisplayAlert(item.Header, "No certificate on file for this course", "OK");
            return;
        }

        // Downloads through the certificate endpoint with the course key as a string id, then
        // opens the file.
        var download = new DownloadViewModel("api/Pipeline/CourseCertificateWithID", new { id = item.Course.EmployeeCourseKey.ToString() });
        await download.StartDownloadAsync();
        await download.LaunchFileAsync();
    }
}
