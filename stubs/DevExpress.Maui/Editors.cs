// Stand-in for DevExpress.Maui.Editors: text, password, multiline, numeric, date, time, combo-box and check editors and the
// form items the app uses. Values are two-way bindable and raise the change events the pages handle; nothing is drawn.
using System.Collections;
using System.Globalization;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.Editors
{
    public enum BoxMode { Outlined, Filled }

    public enum IconVisibility { Auto, Always, Never }

    public enum OverflowMode { None, LimitInput }

    public enum CharacterCasing { Normal, Lower, Upper }

    public enum AutofillContentType { None, Username, Password }

    public enum DataFilterCondition { StartsWith, Contains }

    public enum UpDownIconAlignment { End, Edges }

    public enum PickerShowMode { Default }

    public abstract class EditBase : View
    {
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(EditBase), false);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(EditBase));
        public static readonly BindableProperty ClearIconVisibilityProperty = BindableProperty.Create(nameof(ClearIconVisibility), typeof(IconVisibility), typeof(EditBase), IconVisibility.Auto);

        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public IconVisibility ClearIconVisibility { get => (IconVisibility)GetValue(ClearIconVisibilityProperty); set => SetValue(ClearIconVisibilityProperty, value); }
        public string LabelText { get; set; }
        public string HelpText { get; set; }
        public bool IsLabelFloating { get; set; } = true;
        public BoxMode BoxMode { get; set; }
        public Color ErrorColor { get; set; }
        public ImageSource ErrorIcon { get; set; }

        /// <summary>
        /// DevExpress editors take input through controls they draw; in this stub, input comes only
        /// through Input, which goes through Edit. A disabled editor drops the change, and an
        /// enabled one wraps it in Focus and Unfocus calls.
        /// </summary>
        protected void Edit(Action change)
        {
            if (!IsEnabled)
            {
                return;
            }
            Focus();
            change();
            Unfocus();
        }
    }

    public abstract class TextEditBase : EditBase, IDXInput
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEditBase), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TextEditBase)b).OnTextChanged(), coerceValue: (b, v) => ((TextEditBase)b).CoerceText((string)v));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string DisplayText => Text ?? "";
        public string PlaceholderText { get; set; }
        public int MaxCharacterCount { get; set; } = int.MaxValue;
        public OverflowMode MaxCharacterCountOverflowMode { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public AutofillContentType AutofillContentType { get; set; }
        public ReturnType ReturnType { get; set; }

        public event EventHandler TextChanged;

        public void Input(string text) => Edit(() => Text = text);

        protected virtual void OnTextChanged() => TextChanged?.Invoke(this, EventArgs.Empty);

        string CoerceText(string text)
        {
            if (text == null)
            {
                return null;
            }
            text = CharacterCasing switch
            {
                CharacterCasing.Lower => text.ToLowerInvariant(),
                CharacterCasing.Upper => text.ToUpperInvariant(),
                _ => text
            };
            return MaxCharacterCountOverflowMode == OverflowMode.LimitInput && text.Length > MaxCharacterCount ? text[..MaxCharacterCount] : text;
        }
    }

    public class TextEdit : TextEditBase
    {
    }

    public class PasswordEdit : TextEditBase
    {
    }

    public class MultilineEdit : TextEditBase
    {
        public int MinLineCount { get; set; }
        public int MaxLineCount { get; set; }
    }

    public class NumericEdit : TextEditBase
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(decimal?), typeof(NumericEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((NumericEdit)b).OnValueChanged(), coerceValue: (b, v) => ((NumericEdit)b).CoerceNumber(v));

        bool _syncing;

        public decimal? Value { get => (decimal?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public decimal? MinValue { get; set; }
        public decimal? MaxValue { get; set; }
        public int MaxDecimalDigitCount { get; set; } = -1;
        public decimal StepValue { get; set; } = 1;
        public string Suffix { get; set; }
        public bool SelectValueOnFocus { get; set; }
        public ImageSource UpIcon { get; set; }
        public ImageSource DownIcon { get; set; }
        public UpDownIconAlignment UpDownIconAlignment { get; set; }

        public event EventHandler ValueChanged;

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            if (_syncing)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(Text))
            {
                Value = null;
            }
            else if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
            {
                Value = number;
            }
        }

        void OnValueChanged()
        {
            _syncing = true;
            Text = Value?.ToString(CultureInfo.CurrentCulture);
            _syncing = false;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        object CoerceNumber(object value)
        {
            if (value is not decimal number)
            {
                return value;
            }
            if (MaxDecimalDigitCount >= 0)
            {
                number = Math.Round(number, MaxDecimalDigitCount);
            }
            if (MinValue is decimal min && number < min)
            {
                number = min;
            }
            return MaxValue is decimal max && number > max ? max : number;
        }
    }

    public class DateEdit : EditBase, IDXInput
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((DateEdit)b).DateChanged?.Invoke(b, EventArgs.Empty));

        public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }

        public event EventHandler DateChanged;

        /// <summary>
        /// There is no picker dialog as in DevExpress: the date comes from text parsed in the
        /// current culture. Text that does not parse keeps the old Date.
        /// </summary>
        public void Input(string text) => Edit(() => Date = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) ? date : Date);
    }

    public class TimeEdit : EditBase, IDXInput
    {
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(DateTime?), typeof(TimeEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TimeEdit)b).TimeChanged?.Invoke(b, EventArgs.Empty));

        public DateTime? Time { get => (DateTime?)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }

        public event EventHandler TimeChanged;

        public void Input(string text) => Edit(() =>
        {
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out var time))
            {
                // Only the time of day is taken from the text and placed on the day that Time
                // already holds, or on today when Time is null, so entering a time never moves the
                // date.
                Time = (Time ?? DateTime.Today).Date + time.TimeOfDay;
            }
        });
    }

    public class ComboBoxEdit : EditBase, IDXInput
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxEdit),
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Resync());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Select(0, n));
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ComboBoxEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Select(1, n));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ComboBoxEdit)b).Select(2, n));

        bool _syncing;
        object _selected;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsFilterEnabled { get; set; }
        public DataFilterCondition FilterCondition { get; set; }
        public string DisplayText => SelectedItem == null ? "" : DXData.Text(DXData.Get(SelectedItem, DisplayMember, true));

        public event EventHandler SelectionChanged;

        public void Input(string text) => Edit(() => SelectedItem = Pick(ItemsSource, text, DisplayMember) ?? SelectedItem);

        /// <summary>
        /// Stands in for tapping an item in the drop-down. It tries an exact display-text match
        /// ignoring case, then a number read as an index, then the first text containing the input.
        /// With display texts Apple and Banana, banana picks Banana, 0 picks Apple, nan picks
        /// Banana and x gives null, which Input turns into keeping the current selection.
        /// </summary>
        internal static object Pick(IEnumerable source, string text, string displayMember)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            var texts = items.Select(i => DXData.Text(DXData.Get(i, displayMember, true))).ToList();
            var index = texts.FindIndex(t => string.Equals(t, text, StringComparison.CurrentCultureIgnoreCase));
            if (index < 0)
            {
                index = int.TryParse(text, out var number) && number >= 0 && number < items.Count ? number : texts.FindIndex(t => t.Contains(text ?? "", StringComparison.CurrentCultureIgnoreCase));
            }
            return index >= 0 ? items[index] : null;
        }

        void Resync()
        {
            if (SelectedValue != null)
            {
                Select(1, SelectedValue);
            }
            else if (SelectedItem != null)
            {
                Select(0, SelectedItem);
            }
        }

        void Select(int by, object value)
        {
            if (_syncing)
            {
                return;
            }
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var item = by switch
            {
                0 => value,
                1 => items.FirstOrDefault(i => DXData.Same(DXData.Get(i, ValueMember, true), value)),
                _ => (int)value >= 0 && (int)value < items.Count ? items[(int)value] : null
            };
            if (by == 1 && item == null && value != null)
            {
                return;
            }
            _syncing = true;
            try
            {
                SelectedItem = item;
                SelectedIndex = items.IndexOf(item);
                if (by != 1)
                {
                    SelectedValue = DXData.Get(item, ValueMember, true);
                }
            }
            finally
            {
                _syncing = false;
            }
            if (!Equals(item, _selected))
            {
                _selected = item;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class CheckEdit : View, IDXInput
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(CheckEdit), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckEdit)b).CheckedChanged?.Invoke(b, EventArgs.Empty));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Label { get; set; }
        public double LabelFontSize { get; set; }
        public double CheckBoxIndent { get; set; }
        public ImageSource CheckedCheckBoxImage { get; set; }
        public ImageSource UncheckedCheckBoxImage { get; set; }

        public event EventHandler CheckedChanged;

        public void SendClicked() => Input("");

        public void Input(string text)
        {
            if (IsEnabled)
            {
                Focus();
                // Stands in for a click: SendClicked passes empty text, which toggles the box, so
                // false or null becomes true and true becomes false. Text of true or false sets
                // that value directly.
                IsChecked = bool.TryParse(text, out var value) ? value : IsChecked != true;
                Unfocus();
            }
        }
    }

    public class FormGroupItem : Layout
    {
        public string Header { get; set; }
        public bool ShowSeparator { get; set; }
        public Thickness SeparatorMargin { get; set; }
        public bool ShowLastItemSeparator { get; set; }
    }

    public class FormListPickerItem : View, IDXInput
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(FormListPickerItem));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(FormListPickerItem), null, BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FormListPickerItem));
        public static readonly BindableProperty ShowSeparatorProperty = BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(FormListPickerItem), true);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool ShowSeparator { get => (bool)GetValue(ShowSeparatorProperty); set => SetValue(ShowSeparatorProperty, value); }
        public string PickerTitle { get; set; }
        public object InlineContent { get; set; }
        public Thickness SeparatorMargin { get; set; }
        public Thickness PickerItemPadding { get; set; }
        public Thickness TextMargin { get; set; }
        public PickerShowMode PickerShowMode { get; set; }
        public string ApplyButtonText { get; set; }

        public void Input(string text)
        {
            if (IsEnabled)
            {
                // the list shows as its own page over the form: the form disappears, and appears again once the item is chosen
                var page = Parent;
                while (page != null && page is not Page)
                {
                    page = page.Parent;
                }
                Focus();
                (page as Page)?.SendDisappearing();
                SelectedItem = ComboBoxEdit.Pick(ItemsSource, text, null) ?? SelectedItem;
                (page as Page)?.SendAppearing();
                Unfocus();
            }
        }
    }
}
