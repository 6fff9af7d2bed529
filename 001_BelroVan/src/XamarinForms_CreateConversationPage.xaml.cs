/*
 * Defines a compiled-XAML content page that only loads its markup, alongside a view model class
 * that has nothing but an empty constructor.
 */
using BelroVan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XamarinForms_CreateConversationPage : ContentPage
    {
        public XamarinForms_CreateConversationPage()
        {
            InitializeComponent();
        }
    }

    class XF_CreateConversationPage_ViewModel
    {
        public XF_CreateConversationPage_ViewModel()
        {

        }
    }

}
