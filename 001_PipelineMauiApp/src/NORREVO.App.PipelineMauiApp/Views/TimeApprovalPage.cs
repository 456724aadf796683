/*
 * Code-behind for a page that builds its own view model, closes its popup and notifies the view
 * model whenever it appears, and forwards a recheck event to the view model.
 */
namespace NORREVO.App.PipelineMauiApp.Views;

public partial class TimeApprovalPage : ContentPage
{
    #region Constructor

    public TimeApprovalPage()
    {
        InitializeComponent();
        // The same instance is kept in ViewModel so that handlers can call it without casting
        // BindingContext.
        BindingContext = ViewModel = new ViewModels.TimeApprovalViewModel();
    }

    #endregion Constructor

    #region Attribute

    private ViewModels.TimeApprovalViewModel ViewModel { get; }

    #endregion Attribute

    #region Methods

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // A popup left open on a previous visit is closed before the view model refreshes.
        this.popup.IsOpen = false;
        ViewModel.OnAppearing();
    }

    private void CheckDataAgain(object sender, EventArgs e)
    {
        ViewModel.CheckData();
    }

    private void CancelPopupClicked(object sender, EventArgs e)
    {
        if (popup.IsOpen)
        {
            popup.IsOpen = false;
        }
    }
    #endregion Methods
}
