/*
 * Constructs the chat content page and loads its XAML layout, which is compiled at build time.
 */
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        public ChatPage()
        {
            // Fields for named XAML elements are assigned here, so they stay null before this
            // call.
            InitializeComponent();
        }
    }
}
