/*
 * Xamarin.Forms application root; the constructor loads its paired XAML markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
