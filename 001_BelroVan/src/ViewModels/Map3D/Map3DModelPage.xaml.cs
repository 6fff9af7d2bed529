/*
 * Pairs a XAML page's code-behind with a view model that stores an elevation grid path, a KMZ path
 * and a UTM zone, then builds viewer options in which the KMZ file is the single overlay, with one
 * layer.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Urho;
using System.Collections.Generic;
using RenraTec.TD;

namespace BelroVan.ViewModels.Map3D
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class Map3DModelPage : ContentPage
	{
		public Map3DModelPage ()
		{
			InitializeComponent ();
		}
	}

    public class Map3DModelPage_ViewModel : ViewModel_Base
    {
        string ElevationGridPath;
        string KmzPath;
        int FieldUtmZone;

        public Map3DModelPage_ViewModel(NavigationState navigationState, string _elevationGridPath,
            string _kmzPath, int _fieldUtmZone) : base(navigationState)
        {
            ElevationGridPath = _elevationGridPath;
            KmzPath = _kmzPath;
            FieldUtmZone = _fieldUtmZone;
            // ReloadData reads the three fields, so they must be assigned before this call.
            ReloadData();
        }
        void ReloadData()
        {
            var viewerOptions = new ViewerOptions("Data", Global.TempDirectory, Urho.Color.Black,
                false, navigationState.DataContext.Logger);

            // The overlay list holds one overlay built from the KMZ path, and that overlay's layer
            // set gets one layer from the same path.
            var overlays = new List<OverlayVisual>();
            var overlay1 = new OverlayVisual(KmzPath);
            overlay1.LayerSet.Layers.Add(new Layer(KmzPath, 100, SkiaSharp.SKColors.Black,
                double.MinValue, double.MaxValue, double.MaxValue, double.MinValue));
            overlays.Add(overlay1);
            viewerOptions.Overlays = overlays;
        }
    }
}
