/*
 * Shows a menu of four equipment repair actions and opens the matching page when one is chosen.
 * The constructor fills Items and makes the page its own binding source. The tap handler reads the
 * collection view's current selection, pushes the page for that action onto the navigation stack,
 * and then clears the selection.
 */
using System.Collections.ObjectModel;

namespace NORREVO.App.PipelineMauiApp.Views;
public partial class ERRMainPage : ContentPage
{
    public ObservableCollection<ActionItem> Items { get; set; }

    public ERRMainPage()
    {
        InitializeComponent();
        Items = new ObservableCollection<ActionItem>
        {
            new ActionItem { Title = "Submit a Request", Icon = "\ue145", Action = ActionType.SubmitRequest },
            new ActionItem { Title = "Submitted Requests", Icon = "\uf075", Action = ActionType.ViewSubmitted },
            new ActionItem { Title = "View Requests for Unit", Icon = "\ue8f0", Action = ActionType.ViewUnit },
            new ActionItem { Title = "Submit a Tire Retorque", Icon = "\ueBC8", Action = ActionType.SubmitRetorque },
        };
		// Binding to the page itself lets the XAML read Items directly.
		BindingContext = this;
    }

	private async void OnItemTapped(object sender, EventArgs e)
    {
		ActionItem? action = collectionView.SelectedItem as ActionItem;
		if (action != null)
		{
			switch (action.Action)
			{
				case ActionType.SubmitRequest:
					// The same categories page serves both submitting and viewing by unit; only
					// the mode string passed in differs.
					await Navigation.PushAsync(new ERREquipmentCategoriesPage("Submit"));
					break;
				case ActionType.ViewSubmitted:
					await Navigation.PushAsync(new ERRSubmittedListPage(""));
					break;
				case ActionType.ViewUnit:
					await Navigation.PushAsync(new ERREquipmentCategoriesPage("ViewUnit"));
					break;
				case ActionType.SubmitRetorque:
					await Navigation.PushAsync(new ERRRetorqueListPage());
					break;
			}
			// Clearing the selection after navigating lets the same action be chosen again when
			// the user returns.
			collectionView.SelectedItem = null;
		}
    }

}
