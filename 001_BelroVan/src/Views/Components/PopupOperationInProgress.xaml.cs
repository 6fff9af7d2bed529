/*
 * Content page whose whole content is defined in compiled XAML, built by InitializeComponent when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupOperationInProgress : ContentPage  {
        public PopupOperationInProgress() {
            InitializeComponent();
        }
    }
}
