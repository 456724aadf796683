/*
 * Builds a payroll entry edit page entirely in code: a scrolling summary of status, hours,
 * supervisor and note, then shift details, then a list of work items. Every element is bound by
 * property name to the view model set as binding context. View model flags show or hide sections,
 * and buttons invoke view model commands. Shared helpers make theme-colored icons and dividers.
 */
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Core;
using NORREVO.App.PipelineMauiApp.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace NORREVO.App.PipelineMauiApp.Views;

public partial class PayrollEntryAddEditPage : ContentPage
{
	private const string IconFontFamily = "MaterialIconsOutline";

	/// <summary>
	/// The tree is built first, so assigning BindingContext afterward flows to every bound child.
	/// </summary>
	public PayrollEntryAddEditPage(PayrollEntryAddEditViewModel vm)
	{
		InitializeComponent();
		BindingContext = ViewModel = vm;
	}

	PayrollEntryAddEditViewModel ViewModel { get; }

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Lets the view model refresh its state each time the page is shown.
		ViewModel.OnAppearing();
	}

	/// <summary>
	/// Grid.Add takes column before row. Item taps bind to EditWorkItem on the ancestor view model,
	/// not on the item.
	/// </summary>
	private void InitializeComponent()
	{
		Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
		this.SetBinding(TitleProperty, "Title");
		HideSoftInputOnTapped = true;

		var summaryGrid = new Grid
		{
			Margin = new Thickness(5),
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star)
			}
		};

		var statusGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(40)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		var statusIcon = new FontImageSource { FontFamily = IconFontFamily };
		statusIcon.SetBinding(FontImageSource.GlyphProperty, "StatusIcon");
		statusIcon.SetBinding(FontImageSource.ColorProperty, "StatusIconColor");
		statusGrid.Add(new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = statusIcon });
		var statusLabel = new Label { Style = PrimaryTextStyle(), VerticalOptions = LayoutOptions.Center };
		statusLabel.SetBinding(Label.TextProperty, "StatusText");
		statusGrid.Add(statusLabel, 1);
		var changeStatusButton = new DXButton
		{
			Margin = new Thickness(5, 0, 5, 0),
			VerticalOptions = LayoutOptions.Start,
			Icon = CreateIcon("\uE163")
		};
		changeStatusButton.SetBinding(DXButtonBase.CommandProperty, "ChangeStatusButton");
		changeStatusButton.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
		statusGrid.Add(changeStatusButton, 2);
		summaryGrid.Add(statusGrid, 0, 0);

		var hoursGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(40)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		hoursGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowHoursMatch");
		var hoursIcon = new FontImageSource { FontFamily = IconFontFamily };
		hoursIcon.SetBinding(FontImageSource.GlyphProperty, "HoursIcon");
		SetThemeColor(hoursIcon, FontImageSource.ColorProperty, ThemeColor.OnSurfaceVariant);
		var hoursImage = new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = hoursIcon };
		hoursImage.SetBinding(VisualElement.IsVisibleProperty, "ShowSubmitText");
		hoursGrid.Add(hoursImage);
		var hoursLabel = new Label { VerticalOptions = LayoutOptions.Center };
		hoursLabel.SetBinding(Label.TextProperty, "HoursStatus");
		hoursGrid.Add(hoursLabel, 1);
		summaryGrid.Add(hoursGrid, 0, 1);

		var supervisorNoteDivider = CreateDivider();
		supervisorNoteDivider.Margin = new Thickness(0, 0, 0, 0);
		supervisorNoteDivider.SetBinding(VisualElement.IsVisibleProperty, "HasSupervisorNote");
		summaryGrid.Add(supervisorNoteDivider, 0, 2);

		var supervisorGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(40)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		supervisorGrid.SetBinding(VisualElement.IsVisibleProperty, "HasSupervisor");
		var supervisorImage = new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = CreateIcon("\uE8D3") };
		supervisorImage.SetBinding(VisualElement.IsVisibleProperty, "HasSupervisor");
		supervisorGrid.Add(supervisorImage);
		var supervisorLabel = new Label { VerticalOptions = LayoutOptions.Center };
		supervisorLabel.SetBinding(Label.TextProperty, "SupervisorName");
		supervisorGrid.Add(supervisorLabel, 1);
		summaryGrid.Add(supervisorGrid, 0, 3);

		var supervisorNoteGrid = new Grid
		{
			VerticalOptions = LayoutOptions.Start,
			Padding = new Thickness(0, 5, 0, 5),
			Margin = new Thickness(10, 0, 5, 0),
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(25)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		supervisorNoteGrid.SetBinding(VisualElement.IsVisibleProperty, "HasSupervisorNote");
		supervisorNoteGrid.Add(new Image
		{
			Aspect = Aspect.AspectFit,
			MaximumHeightRequest = 25,
			MaximumWidthRequest = 25,
			Margin = new Thickness(5, 0, 0, 0),
			VerticalOptions = LayoutOptions.CenterAndExpand,
			IsVisible = false,
			Source = CreateIcon("\uE3C9")
		}, 0, 0);
		var supervisorNoteLabel = new Label
		{
			FontAttributes = FontAttributes.Bold,
			Margin = new Thickness(5, 0, 0, 0),
			HorizontalOptions = LayoutOptions.StartAndExpand
		};
		supervisorNoteLabel.SetBinding(Label.TextProperty, "SupervisorNote");
		supervisorNoteGrid.Add(supervisorNoteLabel, 1, 0);
		summaryGrid.Add(supervisorNoteGrid, 0, 4);

		var contentStack = new StackLayout();
		contentStack.Add(summaryGrid);
		contentStack.Add(CreateDivider());

		var shiftHeaderGrid = new Grid
		{
			Margin = new Thickness(10, 5, 10, 5),
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(2, GridUnitType.Star)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		var shiftHeaderLabel = new Label { Style = PrimaryTextStyle(), VerticalOptions = LayoutOptions.Center };
		shiftHeaderLabel.SetBinding(Label.TextProperty, "ShiftTotalHours", stringFormat: "Shift Info - {0}");
		shiftHeaderGrid.Add(shiftHeaderLabel);
		var shiftEditButton = new DXButton
		{
			HorizontalOptions = LayoutOptions.End,
			Icon = CreateIcon("\uE3C9")
		};
		shiftEditButton.SetBinding(DXButtonBase.CommandProperty, "ShiftEditButton");
		shiftEditButton.SetBinding(VisualElement.IsVisibleProperty, "CanEditShiftInformation");
		shiftHeaderGrid.Add(shiftEditButton, 1);
		contentStack.Add(shiftHeaderGrid);
		contentStack.Add(CreateDivider());

		var shiftDetailsGrid = new Grid
		{
			RowSpacing = 5,
			Margin = new Thickness(5),
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star)
			}
		};

		var shift1Grid = new Grid
		{
			ColumnSpacing = 5,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(30)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		var shift1Icon = new FontImageSource();
		shift1Icon.SetBinding(FontImageSource.FontFamilyProperty, "Shift1IconFontFamily");
		shift1Icon.SetBinding(FontImageSource.GlyphProperty, "Shift1Icon");
		SetThemeColor(shift1Icon, FontImageSource.ColorProperty, ThemeColor.OnSurfaceVariant);
		shift1Grid.Add(new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = shift1Icon }, 0);
		var shift1TextLabel = new Label { VerticalOptions = LayoutOptions.Center };
		shift1TextLabel.SetBinding(Label.TextProperty, "Shift1Text");
		shift1Grid.Add(shift1TextLabel, 1);
		var shift1HoursLabel = new Label { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
		shift1HoursLabel.SetBinding(Label.TextProperty, "Shift1Hours");
		shift1Grid.Add(shift1HoursLabel, 2);
		shiftDetailsGrid.Add(shift1Grid, 0, 0);

		var shift2Grid = new Grid
		{
			ColumnSpacing = 5,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(30)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		shift2Grid.SetBinding(VisualElement.IsVisibleProperty, "HasShift2");
		shift2Grid.Add(new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = CreateIcon("\uEAA8") }, 0);
		var shift2TextLabel = new Label { VerticalOptions = LayoutOptions.Center };
		shift2TextLabel.SetBinding(Label.TextProperty, "Shift2Text");
		shift2Grid.Add(shift2TextLabel, 1);
		var shift2HoursLabel = new Label { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
		shift2HoursLabel.SetBinding(Label.TextProperty, "Shift2Hours");
		shift2Grid.Add(shift2HoursLabel, 2);
		shiftDetailsGrid.Add(shift2Grid, 0, 1);

		var subsistanceGrid = new Grid
		{
			ColumnSpacing = 5,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(30)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		subsistanceGrid.SetBinding(VisualElement.IsVisibleProperty, "HasSubsistance");
		var subsistanceImage = new Image { Aspect = Aspect.AspectFit, HeightRequest = 25, WidthRequest = 25, Source = CreateIcon("\uE56C") };
		subsistanceImage.SetBinding(VisualElement.IsVisibleProperty, "HasSubsistance");
		subsistanceGrid.Add(subsistanceImage);
		subsistanceGrid.Add(new Label { Text = "Subsistance", VerticalOptions = LayoutOptions.Center }, 1);
		shiftDetailsGrid.Add(subsistanceGrid, 0, 2);

		var employeeNoteGrid = new Grid
		{
			ColumnSpacing = 5,
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(30)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		employeeNoteGrid.SetBinding(VisualElement.IsVisibleProperty, "HasEmpNote");
		employeeNoteGrid.Add(new Image
		{
			Aspect = Aspect.AspectFit,
			HorizontalOptions = LayoutOptions.EndAndExpand,
			HeightRequest = 25,
			WidthRequest = 25,
			Source = CreateIcon("\uE745")
		});
		var employeeNoteLabel = new Label { VerticalOptions = LayoutOptions.Center };
		employeeNoteLabel.SetBinding(Label.TextProperty, "EmployeeNote");
		employeeNoteGrid.Add(employeeNoteLabel, 1);
		shiftDetailsGrid.Add(employeeNoteGrid, 0, 3);

		contentStack.Add(shiftDetailsGrid);
		contentStack.Add(CreateDivider());

		var workItemsHeaderGrid = new Grid
		{
			Margin = new Thickness(10, 5, 10, 5),
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		var workItemsLabel = new Label { Style = PrimaryTextStyle(), VerticalOptions = LayoutOptions.Center };
		workItemsLabel.SetBinding(Label.TextProperty, "ItemTotalHours", stringFormat: "Work Items - {0}");
		workItemsHeaderGrid.Add(workItemsLabel, 0);
		var addWorkItemButton = new DXButton { Icon = CreateIcon("\uE145") };
		addWorkItemButton.SetBinding(VisualElement.IsVisibleProperty, "CanEditShiftInformation");
		addWorkItemButton.SetBinding(DXButtonBase.CommandProperty, "AddWorkItem");
		workItemsHeaderGrid.Add(addWorkItemButton, 1);
		contentStack.Add(workItemsHeaderGrid);
		contentStack.Add(CreateDivider());

		ItemList = new DXCollectionView
		{
			MinimumHeightRequest = 200,
			Margin = new Thickness(10, 10, 5, 0),
			SelectionMode = SelectionMode.None,
			ItemTemplate = new DataTemplate(LoadItemTemplate)
		};
		ItemList.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
		ItemList.SetBinding(DXCollectionView.ItemsSourceProperty, "DaySumItemList");
		ItemList.SetBinding(DXCollectionView.IsRefreshingProperty, "IsBusy", BindingMode.TwoWay);
		ItemList.SetBinding(DXCollectionView.TapCommandProperty, new Binding("EditWorkItem",
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PayrollEntryAddEditViewModel))));

		var rootGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};
		rootGrid.Add(contentStack, 0, 0);
		rootGrid.Add(ItemList, 0, 1);

		Content = new ScrollView { Content = rootGrid };
	}

	private static Style PrimaryTextStyle() => (Style)Application.Current.Resources["PrimaryText"];

	private DXCollectionView ItemList;

	private static object LoadItemTemplate()
	{
		var grid = new Grid
		{
			Padding = new Thickness(0, 5),
			ColumnDefinitions = { new ColumnDefinition(new GridLength(30)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(new GridLength(25)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) }
		};
		var icon = new FontImageSource();
		icon.SetBinding(FontImageSource.GlyphProperty, "Icon");
		icon.SetBinding(FontImageSource.ColorProperty, "IconColor");
		icon.SetBinding(FontImageSource.FontFamilyProperty, "IconFontFamily");
		grid.Add(new Image { Source = icon, WidthRequest = 20, HeightRequest = 20 }, 0, 0);
		// Labels alternate columns 1 and 2 across three rows. For i = 3, RightMiddleText lands in
		// column 2, row 1, not bold, end-aligned.
		string[] paths = { "LeftTopText", "RightTopText", "LeftMiddleText", "RightMiddleText", "LeftBottomText", "RightBottomText" };
		for (int i = 0; i < paths.Length; i++)
		{
			var label = new Label { FontAttributes = i < 2 ? FontAttributes.Bold : FontAttributes.None, HorizontalTextAlignment = i % 2 == 0 ? TextAlignment.Start : TextAlignment.End };
			label.SetBinding(Label.TextProperty, paths[i]);
			grid.Add(label, 1 + i % 2, i / 2);
		}
		var edit = new Image { Source = CreateIcon("\uE3C9"), WidthRequest = 20, HeightRequest = 20 };
		edit.SetBinding(VisualElement.IsVisibleProperty, "HasRightIcon");
		grid.Add(edit, 3, 0);
		return grid;
	}

	private static FontImageSource CreateIcon(string glyph)
	{
		var icon = new FontImageSource { FontFamily = IconFontFamily, Glyph = glyph };
		SetThemeColor(icon, FontImageSource.ColorProperty, ThemeColor.OnSurfaceVariant);
		return icon;
	}

	private static BoxView CreateDivider()
	{
		var divider = new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill };
		SetThemeColor(divider, BoxView.ColorProperty, ThemeColor.OutlineVariant);
		return divider;
	}

	private static void SetThemeColor(BindableObject target, BindableProperty property, ThemeColor key)
	{
		var extension = new ThemeColorExtension { Key = key };
		// Resolves the theme color as XAML would, then sets it directly on the target.
		object value = ((IMarkupExtension)extension).ProvideValue(new ValueTarget(target, property));
		target.SetValue(property, value);
	}

	private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
	{
		public ValueTarget(object targetObject, object targetProperty)
		{
			TargetObject = targetObject;
			TargetProperty = targetProperty;
		}

		public object TargetObject { get; }

		public object TargetProperty { get; }

		/// <summary>
		/// Answers only IProvideValueTarget, with itself; any other service gets null.
		/// </summary>
		public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
	}
}
