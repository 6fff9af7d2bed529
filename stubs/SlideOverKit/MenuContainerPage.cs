// Stands in for SlideOverKit: a page that holds a slide-over menu and shows or hides it.
using Xamarin.Forms;

namespace SlideOverKit
{
    /// <summary>The menu that slides over a MenuContainerPage; hidden until the page shows it.</summary>
    public class SlideMenuView : ContentView
    {
        public SlideMenuView()
        {
            IsVisible = false;
        }
    }

    public class MenuContainerPage : ContentPage
    {
        public SlideMenuView SlideMenu { get; set; }

        public void ShowMenu()
        {
            if (SlideMenu != null)
                SlideMenu.IsVisible = true;
        }

        public void HideMenu()
        {
            if (SlideMenu != null)
                SlideMenu.IsVisible = false;
        }
    }
}
