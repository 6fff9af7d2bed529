/*
 * Xamarin.Forms page code-behind; the XAML is compiled at build, and the constructor only loads
 * it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.GenericMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericMessage : ContentPage
    {
        public GenericMessage()
        {
            InitializeComponent();
        }
    }
}
