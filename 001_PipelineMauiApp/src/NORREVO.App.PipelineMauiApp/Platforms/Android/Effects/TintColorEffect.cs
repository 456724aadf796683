/*
 * Android side of the tint effect: it recolours the native ImageView with a colour filter when the
 * effect is attached, and again whenever the element's tint colour property changes.
 */
using Android.Graphics;
using Android.Widget;

using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

using NORREVO.App.PipelineMauiApp.Effects;

namespace NORREVO.App.PipelineMauiApp.Platforms.Android.Effects
{
    public class TintColorEffect : PlatformEffect
    {
        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == TintEffect.TintColorProperty.PropertyName)
            {
                UpdateColor();

            }
        }

        protected override void OnAttached()
        {
            UpdateColor();
        }

        protected override void OnDetached()
        {

        }

        void UpdateColor()
        {
            try
            {

                var tintColor = TintEffect.GetTintColor(Element).ToAndroid();
                // SrcIn keeps the image's own alpha and paints the tint inside it, so transparent
                // areas stay transparent and the visible shape takes the tint colour.
                var filter = new PorterDuffColorFilter(tintColor, PorterDuff.Mode.SrcIn);
                var view = Control as ImageView;
                // Controls that are not an ImageView get no filter. Any exception while reading or
                // converting the colour is swallowed, which leaves the previous look in place.
                if (view != null)
                {
                    view.SetColorFilter(filter);
                }
            }
            catch
            {

            }
        }
    }
}
