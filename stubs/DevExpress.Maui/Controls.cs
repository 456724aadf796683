// Stand-in for DevExpress.Maui.Controls: DXPopup (its content is shown, i.e. visible, only while IsOpen) and TabView with
// TabViewItems (only the selected item is visible). Placement and appearance are kept, never drawn.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Controls
{
    /// <summary>
    /// Placement declares only Left and HeaderContentPosition only Top and Bottom, where DevExpress
    /// also defines other sides.
    /// </summary>
    public enum Placement { Left }

    public enum PopupHorizontalAlignment { Center }

    public enum PopupVerticalAlignment { Center }

    public enum HeaderContentPosition { Top, Bottom }

    public class DXPopup : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((DXPopup)b).IsVisible = (bool)n);
        public static readonly BindableProperty PlacementTargetProperty = BindableProperty.Create(nameof(PlacementTarget), typeof(View), typeof(DXPopup));

        public DXPopup()
        {
            IsVisible = false;
        }

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public View PlacementTarget { get => (View)GetValue(PlacementTargetProperty); set => SetValue(PlacementTargetProperty, value); }
        public Placement Placement { get; set; }
        public PopupHorizontalAlignment HorizontalAlignment { get; set; }
        public PopupVerticalAlignment VerticalAlignment { get; set; }
        public bool AllowScrim { get; set; }
        public CornerRadius CornerRadius { get; set; }
    }

    [ContentProperty(nameof(Items))]
    public class TabView : View
    {
        public static readonly BindableProperty SelectedItemIndexProperty = BindableProperty.Create(nameof(SelectedItemIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TabView)b).ShowSelected());

        public TabView()
        {
            var items = new ElementCollection<TabViewItem>(this);
            items.Changed += (s, e) => ShowSelected();
            Items = items;
        }

        public IList<TabViewItem> Items { get; }
        public int SelectedItemIndex { get => (int)GetValue(SelectedItemIndexProperty); set => SetValue(SelectedItemIndexProperty, value); }
        public HeaderContentPosition HeaderPanelPosition { get; set; }
        public double ItemHeaderFontSize { get; set; }

        void ShowSelected()
        {
            for (var i = 0; i < Items.Count; i++)
            {
                Items[i].IsVisible = i == SelectedItemIndex;
            }
        }
    }

    public class TabViewItem : ContentView
    {
        public string HeaderText { get; set; }
        public ImageSource HeaderIcon { get; set; }

        public void SendClicked()
        {
            if (Parent is TabView tabs)
            {
                tabs.SelectedItemIndex = tabs.Items.IndexOf(this);
            }
        }
    }
}
