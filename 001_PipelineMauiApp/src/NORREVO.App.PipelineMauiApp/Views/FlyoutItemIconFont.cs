/*
 * Flyout and menu items extended with a bindable IconGlyph string, defaulting to empty, so XAML
 * templates can bind a font glyph for each entry. The two classes match apart from their base
 * type.
 */
namespace NORREVO.App.PipelineMauiApp.Views;

public class FlyoutItemIconFont : FlyoutItem
{
    public static readonly BindableProperty IconGlyphProperty = BindableProperty.Create(nameof(IconGlyph), typeof(string), typeof(FlyoutItemIconFont), string.Empty);

    public string IconGlyph
    {
        get => (string)GetValue(IconGlyphProperty);
        set => SetValue(IconGlyphProperty, value);
    }
}

public class MenuFlyoutItemIconFont : MenuItem
{
    public static readonly BindableProperty IconGlyphProperty = BindableProperty.Create(nameof(IconGlyph), typeof(string), typeof(MenuFlyoutItemIconFont), string.Empty);

    public string IconGlyph
    {
        get => (string)GetValue(IconGlyphProperty);
        set => SetValue(IconGlyphProperty, value);
    }
}
