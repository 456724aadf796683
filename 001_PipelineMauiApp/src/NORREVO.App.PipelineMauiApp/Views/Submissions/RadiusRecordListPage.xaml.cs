/*
 * Loads radius records from the web client each time the page appears, keeps those dated within
 * the last seven days, and shows them as flat display rows bound to this page. Tapping a row opens
 * a view page for that row's record.
 */
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class RadiusRecordListPage : ContentPage
{

	public ObservableCollection<RadiusRecordDisplayModel> RecordsList { get; set; }

	public RadiusRecordListPage()
	{
		InitializeComponent();
		RecordsList = [];
		// The page is its own binding context, so the list binds to RecordsList. The collection is
		// filled in place rather than replaced.
		BindingContext = this;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await LoadRecords();
	}

	public async Task LoadRecords()
	{
		var recordResult = await PipelineAppWebClient.Client.RadiusRecordList();

		if (recordResult != null)
		{
			// With the time now at noon on the 10th, only records dated after noon on the 3rd are
			// kept.
			var pastWeeksList = recordResult.Data.Where(record => record.GetRecordDate() > DateTime.Now.AddDays(-7)).ToList();
			
			// Clearing before refilling keeps repeated appearances from duplicating rows.
			RecordsList.Clear();
			
			foreach (var record in pastWeeksList)
			{
				var displayModel = new RadiusRecordDisplayModel
				{
					Record = record,
					Progress = record.Progress,
					ProgressDisplay = record.Progress.ToReadableString(),
					RecordDate = record.RecordDate
				};
				RecordsList.Add(displayModel);
			}
		}
	}

	private async void OnRecordSelected(object sender, CollectionViewGestureEventArgs e)
	{
		var selectedItem = e.Item as RadiusRecordDisplayModel;
		// The detail page receives the underlying entity, not the display row.
		await Navigation.PushAsync(new RadiusRecordViewPage(selectedItem.Record));
	}

	/// <summary>
	/// The row carries the progress both as an enum value and as readable text.
	/// </summary>
	public class RadiusRecordDisplayModel
	{
		public RadiusRecordEntity Record { get; set; }
		public RadiusRecordProgressEnum Progress { get; set; }
		public string ProgressDisplay { get; set; }
		public string RecordDate { get; set; }
	}
}
