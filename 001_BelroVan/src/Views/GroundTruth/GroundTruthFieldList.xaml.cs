/*
 * Xamarin.Forms page whose content comes entirely from its paired XAML markup, with no added
 * behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.Views.Templates;

namespace BelroVan.Views.GroundTruth
{    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroundTruthFieldList : ContentPage
    {
        public GroundTruthFieldList()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
