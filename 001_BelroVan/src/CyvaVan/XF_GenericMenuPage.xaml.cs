/*
 * Code-behind for a compiled XAML content page; its constructor only builds the layout defined in
 * XAML.
 */
using BelroVan.Helper;
using Xamarin.Forms.Xaml;

namespace CyvaVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class XF_GenericMenuPage :  Xamarin.Forms.ContentPage
    {
        public XF_GenericMenuPage()
        {
            InitializeComponent();
        }
    }
}
