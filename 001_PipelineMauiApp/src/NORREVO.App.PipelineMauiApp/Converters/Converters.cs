/*
 * Bool-producing value converters for XAML bindings: a nonzero int or double becomes true, and
 * bools are flipped in both directions. The two that implement IMarkupExtension return themselves,
 * so XAML can use them inline.
 */
using System.Globalization;
using Microsoft.Maui.Controls.Xaml;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class IntToBoolConverter : IValueConverter, IMarkupExtension
{
    /// <summary>
    /// Only a boxed nonzero int gives true; null or any other type gives false.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int i && i != 0;
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? 1 : 0;
    public object ProvideValue(IServiceProvider serviceProvider) => this;
}

public class InvertBoolConverter : IValueConverter, IMarkupExtension
{
    /// <summary>
    /// Null also gives true.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    public object ProvideValue(IServiceProvider serviceProvider) => this;
}

public class DoubleToBoolConverter : IValueConverter
{
    /// <summary>
    /// ConvertBack turns anything not true, including null, into 0.0.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToDouble(value) != 0;
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? 1.0 : 0.0;
}
