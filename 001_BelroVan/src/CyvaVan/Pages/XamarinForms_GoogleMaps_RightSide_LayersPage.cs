/*
 * Hosts a right-side layers slide-over menu. The page shows two centred buttons that call ShowMenu
 * and HideMenu, and the menu they open and close is the layers master page assigned to SlideMenu
 * in the constructor.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

using SlideOverKit;

namespace CyvaVan.Pages
{
    public class XamarinForms_GoogleMaps_RightSide_LayersPage : MenuContainerPage
    {
        public XamarinForms_GoogleMaps_RightSide_LayersPage()
        {
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10,
                Children = {

                    new Button{
                        Text = "Show Menu",
                        Command = new Command(()=>ShowMenu())
                    },

                    new Button{
                        Text  = "Hide Menu",
                        Command = new Command(()=>HideMenu())
                    }
                }
            };
            // This is assigned once at construction, so both buttons' ShowMenu and HideMenu calls
            // work on this same menu page.
            SlideMenu = new CyvaVan.Pages.XamarinForms_GoogleMaps_RightSide_Layers_MasterPage();
        }
    }
}
