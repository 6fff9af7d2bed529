/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time; this part only
 * loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BelroVan.Views.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryDetailPage : ContentPage

    {

        #region Constructor Methods

        public HistoryDetailPage()

        {

            // Builds the controls declared in the page's XAML, so without this call the page shows
            // nothing.
            InitializeComponent();

        }

        #endregion Constructor Methods

    }

}
