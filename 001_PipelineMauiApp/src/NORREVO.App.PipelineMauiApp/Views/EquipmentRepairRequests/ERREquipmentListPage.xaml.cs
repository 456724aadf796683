/*
 * Shows the equipment list handed in by the caller, lets the user filter it by typed text, and
 * opens a follow-up page for the tapped item. Which page opens depends on the action string given
 * to the constructor.
 */
using DevExpress.Maui.Editors;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class ERREquipmentListPage : ContentPage
{
    public List<EquipStubEntity> Equipment { get; set; }
    string _actionType = string.Empty;

    public ERREquipmentListPage(List<EquipStubEntity> equipment, string ActionType)
	{
		InitializeComponent();
        Equipment = equipment;
        _actionType = ActionType;
        // The page is its own binding context, so the XAML binds straight to Equipment.
        BindingContext = this;
	}

    void SearchTextChanged(object sender, EventArgs e)
    {
        // Doubling each single quote keeps the typed text from ending the quoted literal in the
        // filter expression.
        string searchString = ((TextEdit)sender).Text?.Replace("'", "''");
        collectionView.FilterString = $"Contains([DispatchUnitWithDescription], '{searchString}')";
    }

    void OnEquipmentTapped(object sender, DevExpress.Maui.CollectionView.CollectionViewGestureEventArgs e)
    {
        var eq = e.Item as EquipStubEntity;

        // Only an exact, case-sensitive "ViewUnit" opens the submitted list, and any other action
        // value opens the submit page.
        if (_actionType == "ViewUnit")
        {
            Navigation.PushAsync(new ERRSubmittedListPage(eq.NORREVOUnitNo));
        }
        else
        {
            Navigation.PushAsync(new ERRSubmitPage(eq));
        }
    }
}
