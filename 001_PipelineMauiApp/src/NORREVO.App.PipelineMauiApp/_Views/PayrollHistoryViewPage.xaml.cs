namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class PayrollHistoryViewPage : global::Microsoft.Maui.Controls.ContentPage
    {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("ItemList")]
        private void InitializeComponent()
        {
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Titel_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_StatusIcon_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_statIC_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_0 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_33 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_StatusText_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_11 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_41 = new global::Microsoft.Maui.Controls.Grid();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSubsistance_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            string __Glyph_0 = "\uE56C";
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_0 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_1 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_34 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Label __Label_12 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_42 = new global::Microsoft.Maui.Controls.Grid();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_1 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSupervisorNote_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_26 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSupervisor_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSupervisor_1_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            string __Glyph_1 = "\uE8D3";
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_2 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_2 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_35 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_SupervisorName_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_13 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_43 = new global::Microsoft.Maui.Controls.Grid();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSupervisorNote_1_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasSupervisorNote_2_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            string __Glyph_2 = "\uE3C9";
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_3 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_36 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_SupervisorNote_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_14 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_44 = new global::Microsoft.Maui.Controls.Grid();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_3 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_27 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasEmpNote_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasEmpNote_1_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            string __Glyph_3 = "\uE745";
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_4 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_4 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_37 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_EmployeeNote_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_15 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_45 = new global::Microsoft.Maui.Controls.Grid();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_5 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_28 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasEmpNote_2_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            string __Glyph_4 = "\uE8B5";
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_6 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_5 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_38 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift1IconFontFamily_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift1Icon_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift1Time_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_16 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift1Hours_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_17 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_46 = new global::Microsoft.Maui.Controls.Grid();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasShift2_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_7 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.FontImageSource __FontImageSource_6 = new global::Microsoft.Maui.Controls.FontImageSource();
            global::Microsoft.Maui.Controls.Image __Image_39 = new global::Microsoft.Maui.Controls.Image();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift2Time_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_18 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_Shift2Hours_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_19 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_47 = new global::Microsoft.Maui.Controls.Grid();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_HasShift2_1_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_34 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_29 = new global::Microsoft.Maui.Controls.BoxView();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_35 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_30 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_ShiftTotalHours_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_20 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_48 = new global::Microsoft.Maui.Controls.Grid();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_36 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_31 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_ShowHoursMatch_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_ItemTotalHours_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Label __Label_21 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid __Grid_49 = new global::Microsoft.Maui.Controls.Grid();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_DaySumItemList_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_IsBusy_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::System.Type __TypeReferenceExtension_0_TypeName = typeof(global::NORREVO.App.PipelineMauiApp.ViewModels.PayrollHistoryViewViewModel);
            global::Microsoft.Maui.Controls.Xaml.RelativeSourceExtension __RelativeSourceExtension_0 = new global::Microsoft.Maui.Controls.Xaml.RelativeSourceExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_TapCommand_0_Binding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.DataTemplate __DataTemplate_0 = new global::Microsoft.Maui.Controls.DataTemplate();
            global::DevExpress.Maui.CollectionView.DXCollectionView __DXCollectionView_0 = new global::DevExpress.Maui.CollectionView.DXCollectionView();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_37 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_32 = new global::Microsoft.Maui.Controls.BoxView();
            global::DevExpress.Maui.Core.ThemeColorExtension __ThemeColorExtension_38 = new global::DevExpress.Maui.Core.ThemeColorExtension();
            global::Microsoft.Maui.Controls.BoxView __BoxView_33 = new global::Microsoft.Maui.Controls.BoxView();
            global::Microsoft.Maui.Controls.VerticalStackLayout __VerticalStackLayout_0 = new global::Microsoft.Maui.Controls.VerticalStackLayout();
            global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage __that = this;
            global::Microsoft.Maui.Controls.Internals.INameScope __nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this);
            if (__nameScope is null)
            {
                __nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
            }
            global::Microsoft.Maui.Controls.Internals.NameScope __scope = (global::Microsoft.Maui.Controls.Internals.NameScope)__nameScope;
            global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, __scope);
            __nameScope.RegisterName("ItemList", __DXCollectionView_0);
            if (__DXCollectionView_0.StyleId == null) {
            __DXCollectionView_0.StyleId = "ItemList";
            }
            this.ItemList = __DXCollectionView_0;
            __that.SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false);
            __BindingExtension_Titel_0_Binding.Path = "Title";
            global::Microsoft.Maui.Controls.BindingBase __Titel_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Titel_0_Binding).ProvideValue(null);
            __that.SetBinding(global::Microsoft.Maui.Controls.Page.TitleProperty, __Titel_0_bindingBase);
            __Grid_41.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_41.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_41.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __Image_33.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Image_33.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, (bool)(new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter()).ConvertFromInvariantString("true"));
            __FontImageSource_0.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __BindingExtension_StatusIcon_0_Binding.Path = "StatusIcon";
            global::Microsoft.Maui.Controls.BindingBase __StatusIcon_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_StatusIcon_0_Binding).ProvideValue(null);
            __FontImageSource_0.SetBinding(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __StatusIcon_0_bindingBase);
            __BindingExtension_statIC_0_Binding.Path = "StatusIconColor";
            global::Microsoft.Maui.Controls.BindingBase __statIC_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_statIC_0_Binding).ProvideValue(null);
            __FontImageSource_0.SetBinding(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __statIC_0_bindingBase);
            __Image_33.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_0);
            __Grid_41.Children.Add(__Image_33);
            __BindingExtension_StatusText_0_Binding.Path = "StatusText";
            global::Microsoft.Maui.Controls.BindingBase __StatusText_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_StatusText_0_Binding).ProvideValue(null);
            __Label_11.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __StatusText_0_bindingBase);
            __Label_11.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_11.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_11.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_11.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_11.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_41.Children.Add(__Label_11);
            __VerticalStackLayout_0.Children.Add(__Grid_41);
            __Grid_42.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_42.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_42.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __BindingExtension_HasSubsistance_0_Binding.Path = "HasSubsistance";
            global::Microsoft.Maui.Controls.BindingBase __HasSubsistance_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSubsistance_0_Binding).ProvideValue(null);
            __Grid_42.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSubsistance_0_bindingBase);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Image_34.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, (bool)(new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter()).ConvertFromInvariantString("true"));
            __FontImageSource_1.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __FontImageSource_1.SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Glyph_0);
            __ThemeColorExtension_0.Key = global::DevExpress.Maui.Core.ThemeColor.Primary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_0 = __ThemeColorExtension_0;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_0 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_0 = __IServiceProvider_0;
            global::System.Type __ixmlvtt_0 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_0 = new object[5];
            __ixmlvtv_0[0] = __FontImageSource_1;
            __ixmlvtv_0[1] = __Image_34;
            __ixmlvtv_0[2] = __Grid_42;
            __ixmlvtv_0[3] = __VerticalStackLayout_0;
            __ixmlvtv_0[4] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_0 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_0, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider = (object)__v_0;
            __ixmlvti_0.Add(__ixmlvtt_0, __v_0);
            __IServiceProvider_0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_1 = __IServiceProvider_0;
            global::System.Type __ixmlvtt_1 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_0 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_0.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_0.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_0.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_0.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_0.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_0.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_1.Add(__ixmlvtt_1, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_0, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_0.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(25, 125)));
            object __value_0 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_0).ProvideValue((global::System.IServiceProvider)__IServiceProvider_0);
            __FontImageSource_1.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __value_0 is global::Microsoft.Maui.Controls.BindingBase ? __value_0 : __value_0);
            __Image_34.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_1);
            __Grid_42.Children.Add(__Image_34);
            __Label_12.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Subsistance");
            __Label_12.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_12.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_12.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_12.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_12.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_42.Children.Add(__Label_12);
            __VerticalStackLayout_0.Children.Add(__Grid_42);
            __BoxView_26.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_1.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_1 = __ThemeColorExtension_1;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_2 = __IServiceProvider_1;
            global::System.Type __ixmlvtt_2 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_1 = new object[3];
            __ixmlvtv_1[0] = __BoxView_26;
            __ixmlvtv_1[1] = __VerticalStackLayout_0;
            __ixmlvtv_1[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_1, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_1 = (object)__v_1;
            __ixmlvti_2.Add(__ixmlvtt_2, __v_1);
            __IServiceProvider_1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_1);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_3 = __IServiceProvider_1;
            global::System.Type __ixmlvtt_3 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_1.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_1.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_1.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_1.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_1.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_3.Add(__ixmlvtt_3, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_1, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(31, 36)));
            object __value_1 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_1).ProvideValue((global::System.IServiceProvider)__IServiceProvider_1);
            __BoxView_26.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1 is global::Microsoft.Maui.Controls.BindingBase ? __value_1 : __value_1);
            __BoxView_26.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __BindingExtension_HasSupervisorNote_0_Binding.Path = "HasSupervisorNote";
            global::Microsoft.Maui.Controls.BindingBase __HasSupervisorNote_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSupervisorNote_0_Binding).ProvideValue(null);
            __BoxView_26.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSupervisorNote_0_bindingBase);
            __VerticalStackLayout_0.Children.Add(__BoxView_26);
            __Grid_43.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_43.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_43.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __BindingExtension_HasSupervisor_0_Binding.Path = "HasSupervisor";
            global::Microsoft.Maui.Controls.BindingBase __HasSupervisor_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSupervisor_0_Binding).ProvideValue(null);
            __Grid_43.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSupervisor_0_bindingBase);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
            __Image_35.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __BindingExtension_HasSupervisor_1_Binding.Path = "HasSupervisor";
            global::Microsoft.Maui.Controls.BindingBase __HasSupervisor_1_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSupervisor_1_Binding).ProvideValue(null);
            __Image_35.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSupervisor_1_bindingBase);
            __FontImageSource_2.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __FontImageSource_2.SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Glyph_1);
            __ThemeColorExtension_2.Key = global::DevExpress.Maui.Core.ThemeColor.Primary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_2 = __ThemeColorExtension_2;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_4 = __IServiceProvider_2;
            global::System.Type __ixmlvtt_4 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_2 = new object[5];
            __ixmlvtv_2[0] = __FontImageSource_2;
            __ixmlvtv_2[1] = __Image_35;
            __ixmlvtv_2[2] = __Grid_43;
            __ixmlvtv_2[3] = __VerticalStackLayout_0;
            __ixmlvtv_2[4] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_2, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_2 = (object)__v_2;
            __ixmlvti_4.Add(__ixmlvtt_4, __v_2);
            __IServiceProvider_2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_2);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_5 = __IServiceProvider_2;
            global::System.Type __ixmlvtt_5 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_2.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_2.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_2.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_2.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_2.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_5.Add(__ixmlvtt_5, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_2, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(36, 133)));
            object __value_1_1 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_2).ProvideValue((global::System.IServiceProvider)__IServiceProvider_2);
            __FontImageSource_2.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __value_1_1 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_1 : __value_1_1);
            __Image_35.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_2);
            __Grid_43.Children.Add(__Image_35);
            __BindingExtension_SupervisorName_0_Binding.Path = "SupervisorName";
            global::Microsoft.Maui.Controls.BindingBase __SupervisorName_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_SupervisorName_0_Binding).ProvideValue(null);
            __Label_13.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __SupervisorName_0_bindingBase);
            __Label_13.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_13.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_13.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __Label_13.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_43.Children.Add(__Label_13);
            __VerticalStackLayout_0.Children.Add(__Grid_43);
            __Grid_44.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_44.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_44.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __BindingExtension_HasSupervisorNote_1_Binding.Path = "HasSupervisorNote";
            global::Microsoft.Maui.Controls.BindingBase __HasSupervisorNote_1_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSupervisorNote_1_Binding).ProvideValue(null);
            __Grid_44.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSupervisorNote_1_bindingBase);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
            __Image_36.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __BindingExtension_HasSupervisorNote_2_Binding.Path = "HasSupervisorNote";
            global::Microsoft.Maui.Controls.BindingBase __HasSupervisorNote_2_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasSupervisorNote_2_Binding).ProvideValue(null);
            __Image_36.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasSupervisorNote_2_bindingBase);
            __FontImageSource_3.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __FontImageSource_3.SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Glyph_2);
            __FontImageSource_3.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, global::Microsoft.Maui.Graphics.Colors.Red);
            __Image_36.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_3);
            __Grid_44.Children.Add(__Image_36);
            __BindingExtension_SupervisorNote_0_Binding.Path = "SupervisorNote";
            global::Microsoft.Maui.Controls.BindingBase __SupervisorNote_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_SupervisorNote_0_Binding).ProvideValue(null);
            __Label_14.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __SupervisorNote_0_bindingBase);
            __Label_14.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_14.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_14.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_14.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_44.Children.Add(__Label_14);
            __VerticalStackLayout_0.Children.Add(__Grid_44);
            __BoxView_27.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_3.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_3 = __ThemeColorExtension_3;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_6 = __IServiceProvider_3;
            global::System.Type __ixmlvtt_6 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_3 = new object[3];
            __ixmlvtv_3[0] = __BoxView_27;
            __ixmlvtv_3[1] = __VerticalStackLayout_0;
            __ixmlvtv_3[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_3, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_3 = (object)__v_3;
            __ixmlvti_6.Add(__ixmlvtt_6, __v_3);
            __IServiceProvider_3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_3);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_7 = __IServiceProvider_3;
            global::System.Type __ixmlvtt_7 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_3.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_3.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_3.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_3.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_3.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_3.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_7.Add(__ixmlvtt_7, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_3, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(51, 36)));
            object __value_1_2 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_3).ProvideValue((global::System.IServiceProvider)__IServiceProvider_3);
            __BoxView_27.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_2 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_2 : __value_1_2);
            __BoxView_27.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __VerticalStackLayout_0.Children.Add(__BoxView_27);
            __Grid_45.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_45.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_45.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __BindingExtension_HasEmpNote_0_Binding.Path = "HasEmpNote";
            global::Microsoft.Maui.Controls.BindingBase __HasEmpNote_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasEmpNote_0_Binding).ProvideValue(null);
            __Grid_45.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasEmpNote_0_bindingBase);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0, 0, 0, 0));
            __Image_37.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __BindingExtension_HasEmpNote_1_Binding.Path = "HasEmpNote";
            global::Microsoft.Maui.Controls.BindingBase __HasEmpNote_1_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasEmpNote_1_Binding).ProvideValue(null);
            __Image_37.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasEmpNote_1_bindingBase);
            __FontImageSource_4.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __FontImageSource_4.SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Glyph_3);
            __ThemeColorExtension_4.Key = global::DevExpress.Maui.Core.ThemeColor.Primary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_4 = __ThemeColorExtension_4;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_8 = __IServiceProvider_4;
            global::System.Type __ixmlvtt_8 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_4 = new object[5];
            __ixmlvtv_4[0] = __FontImageSource_4;
            __ixmlvtv_4[1] = __Image_37;
            __ixmlvtv_4[2] = __Grid_45;
            __ixmlvtv_4[3] = __VerticalStackLayout_0;
            __ixmlvtv_4[4] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_4, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_4 = (object)__v_4;
            __ixmlvti_8.Add(__ixmlvtt_8, __v_4);
            __IServiceProvider_4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_4);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_9 = __IServiceProvider_4;
            global::System.Type __ixmlvtt_9 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_4.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_4.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_4.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_4.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_4.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_4.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_9.Add(__ixmlvtt_9, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_4, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(56, 124)));
            object __value_1_3 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_4).ProvideValue((global::System.IServiceProvider)__IServiceProvider_4);
            __FontImageSource_4.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __value_1_3 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_3 : __value_1_3);
            __Image_37.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_4);
            __Grid_45.Children.Add(__Image_37);
            __BindingExtension_EmployeeNote_0_Binding.Path = "EmployeeNote";
            global::Microsoft.Maui.Controls.BindingBase __EmployeeNote_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_EmployeeNote_0_Binding).ProvideValue(null);
            __Label_15.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __EmployeeNote_0_bindingBase);
            __Label_15.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_15.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
            __Label_15.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_15.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_15.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_45.Children.Add(__Label_15);
            __VerticalStackLayout_0.Children.Add(__Grid_45);
            __BoxView_28.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_5.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_5 = __ThemeColorExtension_5;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_10 = __IServiceProvider_5;
            global::System.Type __ixmlvtt_10 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_5 = new object[3];
            __ixmlvtv_5[0] = __BoxView_28;
            __ixmlvtv_5[1] = __VerticalStackLayout_0;
            __ixmlvtv_5[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_5, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_5 = (object)__v_5;
            __ixmlvti_10.Add(__ixmlvtt_10, __v_5);
            __IServiceProvider_5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_5);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_11 = __IServiceProvider_5;
            global::System.Type __ixmlvtt_11 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_5.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_5.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_5.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_5.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_5.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_5.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_11.Add(__ixmlvtt_11, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_5, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(62, 36)));
            object __value_1_4 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_5).ProvideValue((global::System.IServiceProvider)__IServiceProvider_5);
            __BoxView_28.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_4 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_4 : __value_1_4);
            __BoxView_28.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __BindingExtension_HasEmpNote_2_Binding.Path = "HasEmpNote";
            global::Microsoft.Maui.Controls.BindingBase __HasEmpNote_2_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasEmpNote_2_Binding).ProvideValue(null);
            __BoxView_28.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasEmpNote_2_bindingBase);
            __VerticalStackLayout_0.Children.Add(__BoxView_28);
            __Grid_46.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_46.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 5, 5, 5));
            __Grid_46.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute))
            }));
            __Grid_46.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, (bool)(new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter()).ConvertFromInvariantString("true"));
            __Image_38.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Image_38.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, (bool)(new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter()).ConvertFromInvariantString("true"));
            __BindingExtension_Shift1IconFontFamily_0_Binding.Path = "Shift1IconFontFamily";
            global::Microsoft.Maui.Controls.BindingBase __Shift1IconFontFamily_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift1IconFontFamily_0_Binding).ProvideValue(null);
            __FontImageSource_5.SetBinding(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, __Shift1IconFontFamily_0_bindingBase);
            __BindingExtension_Shift1Icon_0_Binding.Path = "Shift1Icon";
            global::Microsoft.Maui.Controls.BindingBase __Shift1Icon_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift1Icon_0_Binding).ProvideValue(null);
            __FontImageSource_5.SetBinding(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Shift1Icon_0_bindingBase);
            __ThemeColorExtension_6.Key = global::DevExpress.Maui.Core.ThemeColor.Primary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_6 = __ThemeColorExtension_6;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_12 = __IServiceProvider_6;
            global::System.Type __ixmlvtt_12 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_6 = new object[5];
            __ixmlvtv_6[0] = __FontImageSource_5;
            __ixmlvtv_6[1] = __Image_38;
            __ixmlvtv_6[2] = __Grid_46;
            __ixmlvtv_6[3] = __VerticalStackLayout_0;
            __ixmlvtv_6[4] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_6, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_6 = (object)__v_6;
            __ixmlvti_12.Add(__ixmlvtt_12, __v_6);
            __IServiceProvider_6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_6);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_13 = __IServiceProvider_6;
            global::System.Type __ixmlvtt_13 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_6.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_6.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_6.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_6.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_6.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_6.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_13.Add(__ixmlvtt_13, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_6, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(67, 111)));
            object __value_1_5 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_6).ProvideValue((global::System.IServiceProvider)__IServiceProvider_6);
            __FontImageSource_5.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __value_1_5 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_5 : __value_1_5);
            __Image_38.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_5);
            __Grid_46.Children.Add(__Image_38);
            __BindingExtension_Shift1Time_0_Binding.Path = "Shift1Time";
            global::Microsoft.Maui.Controls.BindingBase __Shift1Time_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift1Time_0_Binding).ProvideValue(null);
            __Label_16.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __Shift1Time_0_bindingBase);
            __Label_16.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_16.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_16.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_16.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_16.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_46.Children.Add(__Label_16);
            __BindingExtension_Shift1Hours_0_Binding.Path = "Shift1Hours";
            global::Microsoft.Maui.Controls.BindingBase __Shift1Hours_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift1Hours_0_Binding).ProvideValue(null);
            __Label_17.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __Shift1Hours_0_bindingBase);
            __Label_17.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_17.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_17.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.EndAndExpand);
            __Label_17.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_17.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __Grid_46.Children.Add(__Label_17);
            __VerticalStackLayout_0.Children.Add(__Grid_46);
            __Grid_47.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_47.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 0, 5, 5));
            __Grid_47.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute))
            }));
            __BindingExtension_HasShift2_0_Binding.Path = "HasShift2";
            global::Microsoft.Maui.Controls.BindingBase __HasShift2_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasShift2_0_Binding).ProvideValue(null);
            __Grid_47.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasShift2_0_bindingBase);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.Image.AspectProperty, global::Microsoft.Maui.Aspect.AspectFit);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumHeightRequestProperty, 25.0);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.VisualElement.MaximumWidthRequestProperty, 25.0);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 0);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Image_39.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, (bool)(new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter()).ConvertFromInvariantString("true"));
            __FontImageSource_6.SetValue(global::Microsoft.Maui.Controls.FontImageSource.FontFamilyProperty, "MaterialIconsOutline");
            __FontImageSource_6.SetValue(global::Microsoft.Maui.Controls.FontImageSource.GlyphProperty, __Glyph_4);
            __ThemeColorExtension_7.Key = global::DevExpress.Maui.Core.ThemeColor.Primary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_7 = __ThemeColorExtension_7;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_12 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_24 = __IServiceProvider_12;
            global::System.Type __ixmlvtt_24 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_12 = new object[5];
            __ixmlvtv_12[0] = __FontImageSource_6;
            __ixmlvtv_12[1] = __Image_39;
            __ixmlvtv_12[2] = __Grid_47;
            __ixmlvtv_12[3] = __VerticalStackLayout_0;
            __ixmlvtv_12[4] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_12 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_12, global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_12 = (object)__v_12;
            __ixmlvti_24.Add(__ixmlvtt_24, __v_12);
            __IServiceProvider_12.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_12);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_25 = __IServiceProvider_12;
            global::System.Type __ixmlvtt_25 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_12 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_12.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_12.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_12.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_12.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_12.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_12.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_25.Add(__ixmlvtt_25, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_12, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_12.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(77, 123)));
            object __value_1_11 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_7).ProvideValue((global::System.IServiceProvider)__IServiceProvider_12);
            __FontImageSource_6.SetValue(global::Microsoft.Maui.Controls.FontImageSource.ColorProperty, __value_1_11 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_11 : __value_1_11);
            __Image_39.SetValue(global::Microsoft.Maui.Controls.Image.SourceProperty, __FontImageSource_6);
            __Grid_47.Children.Add(__Image_39);
            __BindingExtension_Shift2Time_0_Binding.Path = "Shift2Time";
            global::Microsoft.Maui.Controls.BindingBase __Shift2Time_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift2Time_0_Binding).ProvideValue(null);
            __Label_18.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __Shift2Time_0_bindingBase);
            __Label_18.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_18.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_18.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __Label_18.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_18.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            __Grid_47.Children.Add(__Label_18);
            __BindingExtension_Shift2Hours_0_Binding.Path = "Shift2Hours";
            global::Microsoft.Maui.Controls.BindingBase __Shift2Hours_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_Shift2Hours_0_Binding).ProvideValue(null);
            __Label_19.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __Shift2Hours_0_bindingBase);
            __Label_19.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_19.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_19.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.EndAndExpand);
            __Label_19.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_19.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __Grid_47.Children.Add(__Label_19);
            __VerticalStackLayout_0.Children.Add(__Grid_47);
            __Grid_48.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_48.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 5, 5, 5));
            __Grid_48.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute))
            }));
            __Grid_48.SetValue(global::Microsoft.Maui.Controls.Grid.RowDefinitionsProperty, new global::Microsoft.Maui.Controls.RowDefinitionCollection(new global::Microsoft.Maui.Controls.RowDefinition[] {
            new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star)
            }));
            __BindingExtension_HasShift2_1_Binding.Path = "HasShift2";
            global::Microsoft.Maui.Controls.BindingBase __HasShift2_1_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_HasShift2_1_Binding).ProvideValue(null);
            __Grid_48.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __HasShift2_1_bindingBase);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_34.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_8 = __ThemeColorExtension_34;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_14 = __IServiceProvider_7;
            global::System.Type __ixmlvtt_14 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_7 = new object[4];
            __ixmlvtv_7[0] = __BoxView_29;
            __ixmlvtv_7[1] = __Grid_48;
            __ixmlvtv_7[2] = __VerticalStackLayout_0;
            __ixmlvtv_7[3] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_7, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_7 = (object)__v_7;
            __ixmlvti_14.Add(__ixmlvtt_14, __v_7);
            __IServiceProvider_7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_7);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_15 = __IServiceProvider_7;
            global::System.Type __ixmlvtt_15 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_7.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_7.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_7.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_7.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_7.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_7.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_15.Add(__ixmlvtt_15, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_7, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(85, 40)));
            object __value_1_6 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_8).ProvideValue((global::System.IServiceProvider)__IServiceProvider_7);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_6 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_6 : __value_1_6);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __BoxView_29.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(75, 0, 0, 0));
            __Grid_48.Children.Add(__BoxView_29);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_35.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_9 = __ThemeColorExtension_35;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_16 = __IServiceProvider_8;
            global::System.Type __ixmlvtt_16 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_8 = new object[4];
            __ixmlvtv_8[0] = __BoxView_30;
            __ixmlvtv_8[1] = __Grid_48;
            __ixmlvtv_8[2] = __VerticalStackLayout_0;
            __ixmlvtv_8[3] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_8, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_8 = (object)__v_8;
            __ixmlvti_16.Add(__ixmlvtt_16, __v_8);
            __IServiceProvider_8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_8);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_17 = __IServiceProvider_8;
            global::System.Type __ixmlvtt_17 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_8.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_8.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_8.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_8.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_8.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_8.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_17.Add(__ixmlvtt_17, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_8, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(86, 40)));
            object __value_1_7 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_9).ProvideValue((global::System.IServiceProvider)__IServiceProvider_8);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_7 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_7 : __value_1_7);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __BoxView_30.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(75, 2, 0, 0));
            __Grid_48.Children.Add(__BoxView_30);
            __BindingExtension_ShiftTotalHours_0_Binding.Path = "ShiftTotalHours";
            global::Microsoft.Maui.Controls.BindingBase __ShiftTotalHours_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_ShiftTotalHours_0_Binding).ProvideValue(null);
            __Label_20.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __ShiftTotalHours_0_bindingBase);
            __Label_20.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_20.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_20.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.EndAndExpand);
            __Label_20.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 2);
            __Label_20.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __Grid_48.Children.Add(__Label_20);
            __VerticalStackLayout_0.Children.Add(__Grid_48);
            __BoxView_31.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_36.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_10 = __ThemeColorExtension_36;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_18 = __IServiceProvider_9;
            global::System.Type __ixmlvtt_18 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_9 = new object[3];
            __ixmlvtv_9[0] = __BoxView_31;
            __ixmlvtv_9[1] = __VerticalStackLayout_0;
            __ixmlvtv_9[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_9, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_9 = (object)__v_9;
            __ixmlvti_18.Add(__ixmlvtt_18, __v_9);
            __IServiceProvider_9.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_9);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_19 = __IServiceProvider_9;
            global::System.Type __ixmlvtt_19 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_9.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_9.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_9.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_9.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_9.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_9.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_19.Add(__ixmlvtt_19, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_9, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_9.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(90, 36)));
            object __value_1_8 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_10).ProvideValue((global::System.IServiceProvider)__IServiceProvider_9);
            __BoxView_31.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_8 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_8 : __value_1_8);
            __BoxView_31.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __VerticalStackLayout_0.Children.Add(__BoxView_31);
            __Grid_49.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand);
            __Grid_49.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 5, 5, 5));
            __Grid_49.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute)),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star),
            new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(25, global::Microsoft.Maui.GridUnitType.Absolute))
            }));
            __BindingExtension_ShowHoursMatch_0_Binding.Path = "ShowHoursMatch";
            global::Microsoft.Maui.Controls.BindingBase __ShowHoursMatch_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_ShowHoursMatch_0_Binding).ProvideValue(null);
            __Grid_49.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, __ShowHoursMatch_0_bindingBase);
            __BindingExtension_ItemTotalHours_0_Binding.Path = "ItemTotalHours";
            global::Microsoft.Maui.Controls.BindingBase __ItemTotalHours_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_ItemTotalHours_0_Binding).ProvideValue(null);
            __Label_21.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, __ItemTotalHours_0_bindingBase);
            __Label_21.SetValue(global::Microsoft.Maui.Controls.Label.FontAttributesProperty, global::Microsoft.Maui.Controls.FontAttributes.Bold);
            __Label_21.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.EndAndExpand);
            __Label_21.SetValue(global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, global::Microsoft.Maui.TextAlignment.End);
            __Label_21.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(5, 0, 0, 0));
            __Label_21.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
            __Label_21.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 2);
            __Grid_49.Children.Add(__Label_21);
            __VerticalStackLayout_0.Children.Add(__Grid_49);
            __BoxView_32.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_37.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_11 = __ThemeColorExtension_37;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_20 = __IServiceProvider_10;
            global::System.Type __ixmlvtt_20 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_10 = new object[3];
            __ixmlvtv_10[0] = __BoxView_32;
            __ixmlvtv_10[1] = __VerticalStackLayout_0;
            __ixmlvtv_10[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_10, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_10 = (object)__v_10;
            __ixmlvti_20.Add(__ixmlvtt_20, __v_10);
            __IServiceProvider_10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_10);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_21 = __IServiceProvider_10;
            global::System.Type __ixmlvtt_21 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_10.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_10.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_10.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_10.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_10.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_10.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_21.Add(__ixmlvtt_21, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_10, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(96, 36)));
            object __value_1_9 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_11).ProvideValue((global::System.IServiceProvider)__IServiceProvider_10);
            __BoxView_32.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_9 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_9 : __value_1_9);
            __BoxView_32.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __VerticalStackLayout_0.Children.Add(__BoxView_32);
            __DXCollectionView_0.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(10, 5, 5, 5));
            __DXCollectionView_0.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __DXCollectionView_0.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.StartAndExpand);
            __BindingExtension_DaySumItemList_0_Binding.Path = "DaySumItemList";
            global::Microsoft.Maui.Controls.BindingBase __DaySumItemList_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_DaySumItemList_0_Binding).ProvideValue(null);
            __DXCollectionView_0.SetBinding(global::DevExpress.Maui.CollectionView.DXCollectionView.ItemsSourceProperty, __DaySumItemList_0_bindingBase);
            __DXCollectionView_0.SetValue(global::DevExpress.Maui.CollectionView.DXCollectionView.SelectionModeProperty, global::Microsoft.Maui.Controls.SelectionMode.None);
            __BindingExtension_IsBusy_0_Binding.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_IsBusy_0_Binding.Path = "IsBusy";
            global::Microsoft.Maui.Controls.BindingBase __IsBusy_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_IsBusy_0_Binding).ProvideValue(null);
            __DXCollectionView_0.SetBinding(global::DevExpress.Maui.CollectionView.DXCollectionView.IsRefreshingProperty, __IsBusy_0_bindingBase);
            __RelativeSourceExtension_0.AncestorType = __TypeReferenceExtension_0_TypeName;
            global::Microsoft.Maui.Controls.RelativeBindingSource __RelativeSourceExtension_0_bindingSource = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.RelativeBindingSource>)__RelativeSourceExtension_0).ProvideValue(null);
            __BindingExtension_TapCommand_0_Binding.Source = __RelativeSourceExtension_0_bindingSource;
            global::Microsoft.Maui.Controls.BindingBase __TapCommand_0_bindingBase = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)__BindingExtension_TapCommand_0_Binding).ProvideValue(null);
            __DXCollectionView_0.SetBinding(global::DevExpress.Maui.CollectionView.DXCollectionView.TapCommandProperty, __TapCommand_0_bindingBase);
            PayrollHistoryViewPage.ew __ivt_0 = new PayrollHistoryViewPage.ew() {
            _scope0 = __scope, _scope1 = __scope, _scope2 = __scope, _scope3 = __scope, _scope4 = __scope, _scope5 = __scope, _scope6 = __scope, _scope7 = __scope, _scope8 = __scope, _scope9 = __scope, _scope10 = __scope, _scope11 = __scope, _scope12 = __scope, _scope13 = __scope, _scope14 = __scope, _scope15 = __scope, _scope16 = __scope, _scope17 = __scope, _scope18 = __scope, _scope19 = __scope, _scope20 = __scope, _scope21 = __scope, _scope22 = __scope, _scope23 = __scope, _scope24 = __scope, _scope25 = __scope, _scope26 = __scope, _scope27 = __scope, _scope28 = __scope, _scope29 = __scope, _scope30 = __scope, _scope31 = __scope, _scope32 = __scope, _scope33 = __scope, _scope34 = __scope, _scope35 = __scope, _scope36 = __scope, _scope37 = __scope, _scope38 = __scope, _scope39 = __scope, _scope40 = __scope, _scope41 = __scope, _scope42 = __scope, _scope43 = __scope, _scope44 = __scope, _scope45 = __scope, _scope46 = __scope, _scope47 = __scope, _scope48 = __scope, _scope49 = __scope, _scope50 = __scope, _scope51 = __scope, _scope52 = __scope, _scope53 = __scope, _scope54 = __scope, _scope55 = __scope, _scope56 = __scope, _scope57 = __scope, _scope58 = __scope, _scope59 = __scope, _scope60 = __scope, _scope61 = __scope, _scope62 = __scope, _scope63 = __scope, _scope64 = __scope, _scope65 = __scope, _scope66 = __scope, _scope67 = __scope, _scope68 = __scope, _scope69 = __scope, _scope70 = __scope, _scope71 = __scope, _scope72 = __scope, _scope73 = __scope, _scope74 = __scope, _scope75 = __scope, _scope76 = __scope, _scope77 = __scope, _scope78 = __scope, _scope79 = __scope, _scope80 = __scope, _scope81 = __scope, _scope82 = __scope, _scope83 = __scope, _scope84 = __scope, _scope85 = __scope, _scope86 = __scope, _scope87 = __scope, _scope88 = __scope, _scope89 = __scope, _scope90 = __scope, _scope91 = __scope, _scope92 = __scope, _scope93 = __scope, _scope94 = __scope, _scope95 = __scope, _scope96 = __scope, _scope97 = __scope, _scope98 = __scope, _scope99 = __scope, _scope100 = __scope, _scope101 = __scope, _scope102 = __scope, _scope103 = __scope, _scope104 = __scope, _scope105 = __scope, _scope106 = __scope, _scope107 = __scope, _scope108 = __scope, _scope109 = __scope, _scope110 = __scope, _scope111 = __scope, _scope112 = __scope, _scope113 = __scope, _scope114 = __scope, _scope115 = __scope, _scope116 = __scope, _scope117 = __scope, _scope118 = __scope, _scope119 = __scope, _scope120 = __scope, _scope121 = __scope, _scope122 = __scope, _scope123 = __scope, _scope124 = __scope, _scope125 = __scope, _scope126 = __scope, _scope127 = __scope, _scope128 = __scope, _scope129 = __scope, _scope130 = __scope, _scope131 = __scope, _scope132 = __scope, _scope133 = __scope, _scope134 = __scope, _scope135 = __scope, _scope136 = __scope, _scope137 = __scope, _scope138 = __scope, _scope139 = __scope, _scope140 = __scope, _scope141 = __scope, _scope142 = __scope, _scope143 = __scope, _scope144 = __scope, _scope145 = __scope, _scope146 = __scope, _scope147 = __scope, _scope148 = __scope, _scope149 = __scope, _scope150 = __scope, _scope151 = __scope, _scope152 = __scope, _scope153 = __scope, _scope154 = __scope, _scope155 = __scope, _scope156 = __scope, _scope157 = __scope, _scope158 = __scope, _scope159 = __scope, _scope160 = __scope, _scope161 = __scope, _scope162 = __scope, _scope163 = __scope, _scope164 = __scope, _scope165 = __scope, _scope166 = __scope, _scope167 = __scope, _scope168 = __scope, _scope169 = __scope, _scope170 = __scope, _scope171 = __scope, _scope172 = __scope, _scope173 = __scope, _scope174 = __scope, _scope175 = __scope, _scope176 = __scope, _scope177 = __scope, _scope178 = __scope, _scope179 = __scope, _scope180 = __scope, _scope181 = __scope, _scope182 = __scope, _scope183 = __scope, _scope184 = __scope, _scope185 = __scope, _scope186 = __scope, _scope187 = __scope, _scope188 = __scope, _scope189 = __scope, _scope190 = __scope, _scope191 = __scope, _scope192 = __scope, _scope193 = __scope, _scope194 = __scope, _scope195 = __scope, _scope196 = __scope, _scope197 = __scope, _scope198 = __scope, _scope199 = __scope, _scope200 = __scope, _scope201 = __scope, _scope202 = __scope, _scope203 = __scope, _scope204 = __scope, _scope205 = __scope, _scope206 = __scope, _scope207 = __scope, _scope208 = __scope, _scope209 = __scope, _scope210 = __scope, _scope211 = __scope, _scope212 = __scope, _scope213 = __scope, _scope214 = __scope, _scope215 = __scope, _scope216 = __scope, _scope217 = __scope, _scope218 = __scope, _scope219 = __scope, _scope220 = __scope, _scope221 = __scope, _scope222 = __scope, _scope223 = __scope, _scope224 = __scope, _scope225 = __scope, _scope226 = __scope, _scope227 = __scope, _scope228 = __scope, _scope229 = __scope, _scope230 = __scope, _scope231 = __scope, _scope232 = __scope, _scope233 = __scope, _scope234 = __scope, _scope235 = __scope, _scope236 = __scope, _scope237 = __scope, _scope238 = __scope, _scope239 = __scope, _scope240 = __scope, _scope241 = __scope, _scope242 = __scope, _scope243 = __scope, _scope244 = __scope, _scope245 = __scope, _scope246 = __scope, _scope247 = __scope, _scope248 = __scope, _scope249 = __scope, _scope250 = __scope, _scope251 = __scope, _scope252 = __scope, _scope253 = __scope, _scope254 = __scope, _scope255 = __scope, _scope256 = __scope, _scope257 = __scope, _scope258 = __scope, _scope259 = __scope, _scope260 = __scope, _scope261 = __scope, _scope262 = __scope, _scope263 = __scope, _scope264 = __scope, _scope265 = __scope, _scope266 = __scope, _scope267 = __scope, _scope268 = __scope, _scope269 = __scope, _scope270 = __scope, _scope271 = __scope, _scope272 = __scope, _scope273 = __scope, _scope274 = __scope, _scope275 = __scope, _scope276 = __scope, _scope277 = __scope, _scope278 = __scope, _scope279 = __scope, _scope280 = __scope, _scope281 = __scope, _scope282 = __scope, _scope283 = __scope, _scope284 = __scope, _scope285 = __scope, _scope286 = __scope, _scope287 = __scope, _scope288 = __scope, _scope289 = __scope, _scope290 = __scope, _scope291 = __scope, _scope292 = __scope, _scope293 = __scope, _scope294 = __scope, _scope295 = __scope, _scope296 = __scope, _scope297 = __scope, _scope298 = __scope, _scope299 = __scope, _scope300 = __scope, _scope301 = __scope, _scope302 = __scope, _scope303 = __scope, _scope304 = __scope, _scope305 = __scope, _scope306 = __scope, _scope307 = __scope, _scope308 = __scope, _scope309 = __scope, _scope310 = __scope, _scope311 = __scope, 
            parentValues = new object[] {
            __DataTemplate_0,
            __DXCollectionView_0,
            __VerticalStackLayout_0,
            __that
            },
            root = __that
            };
            __DataTemplate_0.LoadTemplate = __ivt_0.LoadDataTemplate;
            __DXCollectionView_0.SetValue(global::DevExpress.Maui.CollectionView.DXCollectionView.ItemTemplateProperty, __DataTemplate_0);
            __VerticalStackLayout_0.Children.Add(__DXCollectionView_0);
            __BoxView_33.SetValue(global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, 1.0);
            __ThemeColorExtension_38.Key = global::DevExpress.Maui.Core.ThemeColor.Tertiary;
            global::DevExpress.Maui.Core.ThemeColorExtension __markup_12 = __ThemeColorExtension_38;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_11 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_22 = __IServiceProvider_11;
            global::System.Type __ixmlvtt_22 = typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget);
            object[] __ixmlvtv_11 = new object[3];
            __ixmlvtv_11[0] = __BoxView_33;
            __ixmlvtv_11[1] = __VerticalStackLayout_0;
            __ixmlvtv_11[2] = __that;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __v_11 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__ixmlvtv_11, global::Microsoft.Maui.Controls.BoxView.ColorProperty, new global::Microsoft.Maui.Controls.Internals.NameScope[] {
            __scope,
            __scope,
            __scope,
            __scope
            }, false);
            object __valueTargetProvider_11 = (object)__v_11;
            __ixmlvti_22.Add(__ixmlvtt_22, __v_11);
            __IServiceProvider_11.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __valueTargetProvider_11);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __ixmlvti_23 = __IServiceProvider_11;
            global::System.Type __ixmlvtt_23 = typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver);
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __nsr_11 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __nsr_11.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __nsr_11.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __nsr_11.Add("dx", "http://schemas.devexpress.com/maui");
            __nsr_11.Add("local", "clr-namespace:NORREVO.App.PipelineMauiApp.ViewModels");
            __nsr_11.Add("model", "clr-namespace:NORREVO.App.PipelineMauiApp.Models");
            __nsr_11.Add("ios", "clr-namespace:Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;assembly=Microsoft.Maui.Controls");
            __ixmlvti_23.Add(__ixmlvtt_23, new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__nsr_11, typeof(global::NORREVO.App.PipelineMauiApp.Views.PayrollHistoryViewPage).Assembly));
            __IServiceProvider_11.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(125, 36)));
            object __value_1_10 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)__markup_12).ProvideValue((global::System.IServiceProvider)__IServiceProvider_11);
            __BoxView_33.SetValue(global::Microsoft.Maui.Controls.BoxView.ColorProperty, __value_1_10 is global::Microsoft.Maui.Controls.BindingBase ? __value_1_10 : __value_1_10);
            __BoxView_33.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Fill);
            __VerticalStackLayout_0.Children.Add(__BoxView_33);
            __that.SetValue(global::Microsoft.Maui.Controls.ContentPage.ContentProperty, __VerticalStackLayout_0);
        }
    }
}
