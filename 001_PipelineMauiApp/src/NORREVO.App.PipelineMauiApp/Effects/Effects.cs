/*
 * Declares two attached bindable properties with the static Get/Set pair that XAML needs to set
 * them on any BindableObject: Init is a bool defaulting to false, and TintColor is a Color
 * defaulting to null. This code only stores the values.
 */
namespace NORREVO.App.PipelineMauiApp.Effects;

public static class InitializeEffectsEffect
{
    public static readonly BindableProperty InitProperty = BindableProperty.CreateAttached("Init", typeof(bool), typeof(InitializeEffectsEffect), false);

    public static bool GetInit(BindableObject view) => (bool)view.GetValue(InitProperty);

    public static void SetInit(BindableObject view, bool value) => view.SetValue(InitProperty, value);
}

public static class TintEffect
{
    public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(TintEffect), null);

    public static Color GetTintColor(BindableObject view) => (Color)view.GetValue(TintColorProperty);

    public static void SetTintColor(BindableObject view, Color value) => view.SetValue(TintColorProperty, value);
}
