/*
 * A Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Newtonsoft.Json;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiveNex;

namespace BelroVan.ViewModels.SoilSurvey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldSoilSurvey : ContentPage
    {
        public FieldSoilSurvey()
        {
            // Must run before any named element from the XAML is used.
            InitializeComponent();                     
        }        
    }
}
