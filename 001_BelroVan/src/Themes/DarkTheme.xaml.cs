/*
 * Resource dictionary filled from its paired XAML, which is compiled at build time and loaded on
 * construction.
 */
namespace BelroVan.Themes
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DarkTheme : Xamarin.Forms.ResourceDictionary
    {
        public DarkTheme()
        {
            InitializeComponent();
        }
    }
}
