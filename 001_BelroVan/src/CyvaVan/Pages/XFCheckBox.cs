using Xamarin.Forms;

namespace CyvaVan.Pages
{
    /// <summary>
    /// A check box drawn as a box: filled with Color and outlined with StrokeColor, StrokeThickness wide.
    /// </summary>
    public class XFCheckBox : BoxView
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(XFCheckBox), Color.Black);
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(XFCheckBox), 1.0);

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }
}
