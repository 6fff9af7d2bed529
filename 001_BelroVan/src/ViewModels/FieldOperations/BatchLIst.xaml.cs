/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchList : ContentPage
    {
        public BatchList()
        {
            // Must run first in the constructor; named XAML elements stay null until this builds
            // them.
            InitializeComponent();
        }
    }
}
