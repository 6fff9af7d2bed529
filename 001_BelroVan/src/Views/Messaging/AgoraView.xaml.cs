/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelroVan.Views.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgoraView : ContentPage
    {
        public AgoraView()
        {
            // Builds the page from its XAML; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
