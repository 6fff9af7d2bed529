/*
 * Extends Button with three bindable properties: a start colour, an end colour and an orientation.
 * Each is backed by a static BindableProperty and exposed through a CLR wrapper that only forwards
 * to GetValue and SetValue, so bindings, styles and XAML all see the same stored value. The code
 * shown stores these values but draws nothing itself.
 */
using Xamarin.Forms;

namespace BelroVan.Controls
{
    public class CRGradientButton : Button
    {
        /// <summary>
        /// The name string passed to Create must match the wrapper property's name for XAML and
        /// bindings to resolve it. The default colour applies until something sets a value, and
        /// TwoWay makes bindings push changes back to their source.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
                                    BindableProperty.Create("StartColor",
                                                             typeof(Xamarin.Forms.Color),
                                                             typeof(CRGradientButton),
                                                             Color.FromHex("#26B5FC"),
                                                             BindingMode.TwoWay);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value);  }
        }

        public static readonly BindableProperty EndColorProperty =
                                    BindableProperty.Create("EndColor",
                                                             typeof(Xamarin.Forms.Color),
                                                             typeof(CRGradientButton),
                                                             Color.FromHex("#4EA40D"),
                                                             BindingMode.TwoWay);

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }


        /// <summary>
        /// Vertical is the default given to GradientOrientationProperty below.
        /// </summary>
        public enum GradientOrientationStates
        {
            Vertical,
            Horizontal
        }

        public static readonly BindableProperty GradientOrientationProperty =
                                BindableProperty.Create("GradientOrientation",
                                                         typeof(GradientOrientationStates),
                                                         typeof(CRGradientButton),
                                                         GradientOrientationStates.Vertical,
                                                         BindingMode.TwoWay);

        public GradientOrientationStates GradientOrientation
        {
            get { return (GradientOrientationStates) GetValue(GradientOrientationProperty); }
            set { SetValue(GradientOrientationProperty, value); }
        }


    }
}
