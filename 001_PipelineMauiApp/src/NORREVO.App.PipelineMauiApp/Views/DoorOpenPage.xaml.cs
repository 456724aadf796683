/*
 * Builds the page's XAML-defined view and binds it to a new door-open view model.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.ViewModels;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class DoorOpenPage
{
    public DoorOpenPage()
    {
        InitializeComponent();
        // Each page instance gets its own view model for its XAML bindings.
        BindingContext = new DoorOpenViewModel();
    }
    DoorOpenViewModel ViewModel { get; } 
}
