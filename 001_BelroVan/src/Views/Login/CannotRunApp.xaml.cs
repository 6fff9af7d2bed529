/*
 * A content page whose click handler ends the running application.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CannotRunApp : ContentPage
    {
        public CannotRunApp()
        {
            // Builds the page's elements from its compiled XAML.
            InitializeComponent();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Exits the whole app rather than navigating away.
            Application.Current.Quit();
        }
    }
}
