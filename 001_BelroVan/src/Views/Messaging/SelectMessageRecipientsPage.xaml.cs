/*
 * Xamarin.Forms page whose content is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMessageRecipientsPage : ContentPage
    {
        public SelectMessageRecipientsPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
