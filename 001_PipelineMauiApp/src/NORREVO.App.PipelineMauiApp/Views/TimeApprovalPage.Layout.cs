using NORREVO.App.PipelineMauiApp.ViewModels;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid;
using DevExpress.Maui.Editors;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class TimeApprovalPage : ContentPage
{
    /// <summary>
    /// Opened and closed through the ShowPopup binding.
    /// </summary>
    private DevExpress.Maui.Controls.DXPopup popup;
    /// <summary>
    /// TextChanged on this editor calls CheckDataAgain after each edit.
    /// </summary>
    private MultilineEdit xDenyReason;
    private DataGridView datagrid;

    /// <summary>
    /// The whole layout is built in code. String binding paths resolve against the page's
    /// BindingContext.
    /// </summary>
    private void InitializeComponent()
    {
        SetValue(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
        this.SetBinding(TitleProperty, "Title");

        var refreshItem = new ToolbarItem
        {
            Text = "Refresh",
            IconImageSource = CreateIcon("\uE5D5", ThemeColor.Outline)
        };
        refreshItem.SetBinding(MenuItem.CommandProperty, "Refresh");
        ToolbarItems.Add(refreshItem);

        var root = new StackLayout { Padding = new Thickness(5) };

        // Resubmitted notice
        var resubmittedGrid = CreateRowGrid();
        resubmittedGrid.Add(CreateRowImage("\uE15A"), 0);
        resubmittedGrid.Add(new Label
        {
            Margin = new Thickness(10, 0, 0, 0),
            Text = "Employee Resubmitted Time For Approval After Manager Issue Marked"
        }, 1);
        var resubmittedBorder = new DXBorder
        {
            Margin = new Thickness(10, 8, 10, 20),
            Content = new VerticalStackLayout { resubmittedGrid }
        };
        resubmittedBorder.SetBinding(IsVisibleProperty, "HasResubmittedByEmployee");
        root.Add(resubmittedBorder);

        var noRecordsLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            Text = "No Records Found"
        };
        noRecordsLabel.SetBinding(IsVisibleProperty, "HasNoRecords");
        root.Add(noRecordsLabel);

        var nameLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            FontAttributes = FontAttributes.Bold
        };
        if (Application.Current != null && Application.Current.Resources.TryGetValue("PrimaryText", out var primaryText))
        {
            nameLabel.Style = (Style)primaryText;
        }
        nameLabel.SetBinding(IsVisibleProperty, "HasRecords");
        nameLabel.SetBinding(Label.TextProperty, new MultiBinding
        {
            StringFormat = "{0} {1}",
            Bindings =
            {
                new Binding("CurrentTimeApproval.FirstName"),
                new Binding("CurrentTimeApproval.LastName")
            }
        });
        root.Add(nameLabel);

        var workDateLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            FontAttributes = FontAttributes.Bold
        };
        workDateLabel.SetBinding(Label.TextProperty, new Binding("CurrentTimeApproval.WorkDate", stringFormat: "{0:ddd MMM d, yy}"));
        workDateLabel.SetBinding(IsVisibleProperty, "HasRecords");
        root.Add(workDateLabel);

        var groupLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        groupLabel.SetBinding(Label.TextProperty, "CurrentTimeApproval.GroupDisplayName");
        groupLabel.SetBinding(IsVisibleProperty, "HasRecords");
        root.Add(groupLabel);

        // Action buttons
        var buttons = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 10),
            Spacing = 16
        };
        buttons.SetBinding(IsVisibleProperty, "HasRecords");
        buttons.Add(CreateActionButton("Approve", "ApproveButton", "\uEF76"));
        buttons.Add(CreateActionButton("Deny", "RejectButton", "\uE160"));
        buttons.Add(CreateActionButton("Skip", "NextButton", "\uE044"));
        root.Add(buttons);

        // Manager notes
        var managerNotesGrid = CreateRowGrid();
        managerNotesGrid.SetBinding(IsVisibleProperty, new Binding("CurrentEntrySummaryList.Day.TsManagerNotes.Length", converter: new IntToBoolConverter()));
        managerNotesGrid.Add(CreateRowImage("\uE06F"), 0);
        var managerNotesLabel = CreateBoldLabel();
        managerNotesLabel.SetBinding(Label.TextProperty, new Binding("CurrentEntrySummaryList.Day.TsManagerNotes", stringFormat: "Issue Notes: {0}"));
        managerNotesGrid.Add(managerNotesLabel, 1);
        var managerNotesBorder = new DXBorder { Content = new VerticalStackLayout { managerNotesGrid } };
        managerNotesBorder.SetBinding(IsVisibleProperty, "HasManagerNotes");
        root.Add(managerNotesBorder);

        // Day summary
        var summary = new VerticalStackLayout();

        var supervisorGrid = CreateRowGrid();
        supervisorGrid.Margin = new Thickness(0, 0, 0, 15);
        supervisorGrid.SetBinding(IsVisibleProperty, new Binding("CurrentTimeApproval.SupervisorName.Length", converter: new IntToBoolConverter()));
        supervisorGrid.Add(CreateRowImage("\uE8D3"), 0);
        var supervisorLabel = CreateBoldLabel();
        supervisorLabel.SetBinding(Label.TextProperty, new Binding("CurrentTimeApproval.SupervisorName", stringFormat: "Supervisor: {0}"));
        supervisorGrid.Add(supervisorLabel, 1);
        summary.Add(supervisorGrid);

        var shift1Grid = CreateRowGrid();
        shift1Grid.SetBinding(IsVisibleProperty, new Binding("Shift1Text.Length", converter: new IntToBoolConverter()));
        var shift1TextLabel = CreateBoldLabel();
        shift1TextLabel.SetBinding(Label.TextProperty, "Shift1Text");
        shift1Grid.Add(shift1TextLabel, 1);
        var shift1HoursLabel = CreateHoursLabel("Shift1Hours");
        shift1HoursLabel.SetBinding(IsVisibleProperty, new Binding("CurrentEntrySummaryList.Day.TsEmpStartEndT.Count", converter: new IntToBoolConverter()));
        shift1Grid.Add(shift1HoursLabel, 1);
        summary.Add(shift1Grid);

        var shift2Grid = CreateRowGrid();
        shift2Grid.SetBinding(IsVisibleProperty, "HasShift2");
        var shift2TextLabel = CreateBoldLabel();
        shift2TextLabel.SetBinding(Label.TextProperty, "Shift2Text");
        shift2Grid.Add(shift2TextLabel, 1);
        shift2Grid.Add(CreateHoursLabel("Shift2Hours"), 1);
        summary.Add(shift2Grid);

        var totalLine = new BoxView
        {
            HeightRequest = 2,
            HorizontalOptions = LayoutOptions.End,
            WidthRequest = 100
        };
        SetThemeColor(totalLine, BoxView.ColorProperty, ThemeColor.Outline);
        totalLine.SetBinding(IsVisibleProperty, "HasShift2");
        summary.Add(totalLine);

        var shiftTotalGrid = CreateRowGrid();
        shiftTotalGrid.SetBinding(IsVisibleProperty, "HasShift2");
        shiftTotalGrid.Add(CreateHoursLabel("ShiftHoursTotal"), 1);
        summary.Add(shiftTotalGrid);

        var noSubsistenceGrid = CreateRowGrid();
        noSubsistenceGrid.SetBinding(IsVisibleProperty, "ShowNoSubsistence");
        noSubsistenceGrid.Margin = new Thickness(0, 5, 0, 0);
        noSubsistenceGrid.Add(new Label
        {
            Text = "No Subsistance",
            FontAttributes = FontAttributes.None,
            Margin = new Thickness(10, 0, 0, 0)
        }, 1);
        summary.Add(noSubsistenceGrid);

        var subsistenceGrid = CreateRowGrid();
        subsistenceGrid.SetBinding(IsVisibleProperty, new Binding("CurrentEntrySummaryList.Day.TsSubsistance", converter: new IntToBoolConverter()));
        subsistenceGrid.Margin = new Thickness(0, 5, 0, 0);
        subsistenceGrid.Add(CreateTintedRowImage("\uE56C"), 0);
        var subsistenceLabel = CreateBoldLabel();
        subsistenceLabel.Text = "Has Subsistance";
        SetThemeColor(subsistenceLabel, Label.TextColorProperty, ThemeColor.OnSurface);
        subsistenceGrid.Add(subsistenceLabel, 1);
        summary.Add(subsistenceGrid);

        var employeeNotesGrid = CreateRowGrid();
        employeeNotesGrid.SetBinding(IsVisibleProperty, new Binding("CurrentEntrySummaryList.Day.TsEmpNotes.Length", converter: new IntToBoolConverter()));
        employeeNotesGrid.Margin = new Thickness(0, 5, 0, 0);
        employeeNotesGrid.Add(CreateTintedRowImage("\uE06F"), 0);
        var employeeNotesLabel = CreateBoldLabel();
        employeeNotesLabel.SetBinding(Label.TextProperty, "CurrentEntrySummaryList.Day.TsEmpNotes");
        employeeNotesGrid.Add(employeeNotesLabel, 1);
        summary.Add(employeeNotesGrid);

        var itemsGrid = CreateRowGrid();
        itemsGrid.Margin = new Thickness(0, 15, 0, 0);
        itemsGrid.SetBinding(IsVisibleProperty, "HasItems");
        var itemCountLabel = CreateBoldLabel();
        itemCountLabel.SetBinding(Label.TextProperty, new Binding("CurrentEntrySummaryList.SubItems.Count", stringFormat: "{0:n0} Item(s) Total:"));
        itemsGrid.Add(itemCountLabel, 1);
        itemsGrid.Add(CreateHoursLabel("ItemTotalHours"), 1);
        summary.Add(itemsGrid);

        var summaryBorder = new DXBorder { Content = summary };
        summaryBorder.SetBinding(IsVisibleProperty, "HasRecords");
        root.Add(summaryBorder);

        // Items grid
        var gridHost = new Grid { VerticalOptions = LayoutOptions.StartAndExpand };
        SetThemeColor(gridHost, BackgroundColorProperty, ThemeColor.SurfaceContainer);
        gridHost.SetBinding(IsVisibleProperty, "HasRecords");

        datagrid = new DataGridView
        {
            ColumnHeaderHeight = 0,
            EditorShowMode = EditorShowMode.Never,
            IsReadOnly = true,
            VerticalLineThickness = 1,
            VerticalOptions = LayoutOptions.StartAndExpand,
            CellAppearance = new CellAppearance
            {
                BorderColor = Colors.Transparent,
                HorizontalLineThickness = 0
            }
        };
        datagrid.SetBinding(DataGridView.ItemsSourceProperty, "TimeApprovalItems");
        datagrid.Columns.Add(new TemplateColumn
        {
            MinWidth = 310,
            Caption = "",
            ShowFilterIcon = false,
            FieldName = "",
            IsGrouped = false,
            SortOrder = DataSortOrder.None,
            IsVisible = true,
            IsReadOnly = true,
            DisplayTemplate = new DataTemplate(LoadDataTemplate)
        });
        gridHost.Add(datagrid);
        root.Add(gridHost);

        // Deny popup
        popup = new DevExpress.Maui.Controls.DXPopup
        {
            AllowScrim = true,
            VerticalAlignment = DevExpress.Maui.Controls.PopupVerticalAlignment.Center,
            HorizontalAlignment = DevExpress.Maui.Controls.PopupHorizontalAlignment.Center,
            Margin = new Thickness(24),
            CornerRadius = new CornerRadius(16)
        };
        popup.SetBinding(DevExpress.Maui.Controls.DXPopup.IsOpenProperty, "ShowPopup");

        var popupContent = new VerticalStackLayout { Padding = new Thickness(32, 16) };
        popupContent.Add(new Label
        {
            Text = "Must enter deny reason:",
            Margin = new Thickness(0, 0, 0, 16),
            HorizontalTextAlignment = TextAlignment.Start
        });

        xDenyReason = new MultilineEdit
        {
            Margin = new Thickness(5, 3, 5, 3),
            MaxCharacterCountOverflowMode = OverflowMode.LimitInput,
            MaxCharacterCount = 200,
            LabelText = "Deny Reason",
            IsLabelFloating = true
        };
        xDenyReason.SetBinding(TextEditBase.TextProperty, "RejectNote");
        xDenyReason.TextChanged += CheckDataAgain;
        popupContent.Add(xDenyReason);

        var separator = new DXSeparator { Orientation = StackOrientation.Horizontal };
        separator.SetValue(DXSeparator.CapMarginProperty, new SizeWithSingleValueTypeConverter().ConvertFromInvariantString("8"));
        popupContent.Add(separator);

        var denyButton = new DXButton
        {
            ButtonType = DXButtonType.Text,
            Content = "Deny - Mark For Employee To Fix"
        };
        denyButton.SetBinding(DXButtonBase.CommandProperty, "ClosePopup");
        popupContent.Add(denyButton);

        var cancelButton = new DXButton
        {
            ButtonType = DXButtonType.Text,
            Content = "Cancel"
        };
        cancelButton.Clicked += CancelPopupClicked;
        popupContent.Add(cancelButton);

        popup.Content = popupContent;
        root.Add(popup);

        Content = root;
    }

    private DXButton CreateActionButton(string text, string commandPath, string glyph)
    {
        var button = new DXButton
        {
            ButtonType = DXButtonType.Filled,
            MinimumWidthRequest = 70,
            IconPlacement = Dock.Top,
            Content = text,
            CornerRadius = new CornerRadius(8),
            FontAttributes = FontAttributes.None,
            FontSize = 12,
            IconWidth = 24,
            IconHeight = 24,
            IconIndent = 2
        };
        // The command is bound by path, for example "ApproveButton" for Approve.
        button.SetBinding(DXButtonBase.CommandProperty, commandPath);
        SetThemeColor(button, BackgroundColorProperty, ThemeColor.SurfaceContainer);
        SetThemeColor(button, DXContentPresenter.IconColorProperty, ThemeColor.OnSurface);
        button.Icon = CreateIcon(glyph, ThemeColor.OnSurface);
        return button;
    }

    /// <summary>
    /// Paths carry the "Item." prefix to reach the row object from the cell's binding context.
    /// </summary>
    private object LoadDataTemplate()
    {
        var grid = new Grid
        {
            Padding = new Thickness(5),
            ColumnDefinitions = { new ColumnDefinition(new GridLength(30)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
        };
        var icon = new FontImageSource();
        icon.SetBinding(FontImageSource.GlyphProperty, "Item.Icon");
        icon.SetBinding(FontImageSource.ColorProperty, "Item.IconColor");
        icon.SetBinding(FontImageSource.FontFamilyProperty, "Item.IconFontFamily");
        grid.Add(new DXImage { WidthRequest = 20, HeightRequest = 20, Source = icon }, 0, 0);
        string[] paths = { "LeftTopText", "RightTopText", "LeftMiddleText", "RightMiddleText", "LeftBottomText", "RightBottomText" };
        for (int i = 0; i < paths.Length; i++)
        {
            // The top two labels come from CreateBoldLabel. The rest get the same 10-unit left
            // margin without bold.
            var label = i < 2 ? CreateBoldLabel() : new Label { Margin = new Thickness(10, 0, 0, 0) };
            label.HorizontalTextAlignment = i % 2 == 0 ? TextAlignment.Start : TextAlignment.End;
            label.SetBinding(Label.TextProperty, "Item." + paths[i]);
            // Example: i = 4 (LeftBottomText) goes to column 1, row 2. Even indexes are
            // start-aligned and odd ones end-aligned.
            grid.Add(label, 1 + i % 2, i / 2);
        }
        return grid;
    }

    /// <summary>
    /// Column 0 is a 25-wide icon slot and column 1 takes the rest. Text and hours labels share
    /// column 1.
    /// </summary>
    private static Grid CreateRowGrid()
    {
        return new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(25)),
                new ColumnDefinition(GridLength.Star)
            }
        };
    }

    private DXImage CreateRowImage(string glyph)
    {
        return new DXImage
        {
            WidthRequest = 20,
            HeightRequest = 20,
            Source = CreateIcon(glyph, ThemeColor.OnSurface)
        };
    }

    private DXImage CreateTintedRowImage(string glyph)
    {
        var image = new DXImage();
        // The tint is set on the image as well as on the icon color.
        SetThemeColor(image, DXImage.TintColorProperty, ThemeColor.OnSurface);
        image.WidthRequest = 20;
        image.HeightRequest = 20;
        image.Source = CreateIcon(glyph, ThemeColor.OnSurface);
        return image;
    }

    private static Label CreateBoldLabel()
    {
        return new Label
        {
            FontAttributes = FontAttributes.Bold,
            Margin = new Thickness(10, 0, 0, 0)
        };
    }

    /// <summary>
    /// End alignment keeps hours on the right of the cell they share with a start-aligned text
    /// label.
    /// </summary>
    private static Label CreateHoursLabel(string path)
    {
        var label = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.End
        };
        // "n2" always shows two decimals, so 7.5 hours displays as "7.50".
        label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:n2}"));
        return label;
    }

    private FontImageSource CreateIcon(string glyph, ThemeColor color)
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIconsOutline",
            Glyph = glyph
        };
        SetThemeColor(icon, FontImageSource.ColorProperty, color);
        return icon;
    }

    private void SetThemeColor(BindableObject target, BindableProperty property, ThemeColor key)
    {
        // The target and then the page are passed as the parent object chain, with no name scopes.
        var services = new XamlServiceProvider();
        services.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(
            new object[] { target, this },
            property,
            System.Array.Empty<Microsoft.Maui.Controls.Internals.INameScope>(),
            false));
        var value = ((IMarkupExtension)new ThemeColorExtension { Key = key }).ProvideValue(services);
        target.SetValue(property, value);
    }
}
