/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time; it
 * adds no logic.
 */
using BelroVan.Models;
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        public ChatPage()
        {
            // Builds the controls declared in the paired XAML, so named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
