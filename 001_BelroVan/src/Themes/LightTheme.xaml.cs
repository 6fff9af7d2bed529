/*
 * Resource dictionary built from its own compiled XAML, whose entries are loaded when an instance
 * is constructed.
 */
namespace BelroVan.Themes
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LightTheme : Xamarin.Forms.ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
