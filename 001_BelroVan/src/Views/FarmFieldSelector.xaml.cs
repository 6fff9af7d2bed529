/*
 * Shows a map page with one clickable blue polygon. Tapping the polygon opens an alert whose text
 * is built from the polygon's Tag.
 */
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Polygon = Xamarin.Forms.GoogleMaps.Polygon;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FarmFieldSelector : ContentPage
    {
        public FarmFieldSelector()
        {
            InitializeComponent();

            var polygon = new Polygon
            {
                IsClickable = true,
                FillColor = Color.Blue,
                StrokeColor = Color.Black
            };

            // Detaching before attaching keeps the handler subscribed only once, so one click
            // raises a single alert.
            polygon.Clicked -= Polygon_Clicked;
            polygon.Clicked += Polygon_Clicked;

            _fieldPickerMap.Polygons.Add(polygon);
        }

        private void Polygon_Clicked(object sender, System.EventArgs e)
        {
            var polygon = (Polygon)sender;
            // The sender is the clicked polygon. Its Tag is cast to string, so a Tag of any other
            // type makes the cast throw.
            DisplayAlert("Polygon", (string)polygon.Tag + " Clicked!", "Close");
        }
    }
}
