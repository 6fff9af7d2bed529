/*
 * Code-behind for a Grid view whose XAML markup is compiled at build time.
 */
namespace BelroVan.Views.Login
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceUsersTemplate : Grid
    {
        public DeviceUsersTemplate()
        {
            // Loads the elements declared in the paired XAML; without it the grid stays empty.
            InitializeComponent();
        }
    }
}
