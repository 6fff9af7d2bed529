namespace BelroVan.Themes
{
    public partial class DarkTheme : Xamarin.Forms.ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the colour keys from DarkTheme.xaml into this dictionary.
        /// </summary>
        public DarkTheme()
        {
            InitializeComponent();
        }
    }
}
